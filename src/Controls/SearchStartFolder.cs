/*
 * Searches a SiteMapFolder tree depth first for a folder with a given ID, and builds such a tree
 * from the server's capsule directory tree. During the search, a result whose Name is null means
 * "not found". SearchStartFolderFromID falls back to the root when nothing matches.
 * GetCapsuleStructure recurses through selectable subdirectories, turning files into capsule nodes
 * and directories into nested folders.
 */
using BoardServerInterface;
using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;
using System;

namespace BoardToolbox.Controls
{
  public class SearchStartFolder
  {
    public static SiteMapFolder SearchStartFolderFromID(string startfolderId, SiteMapFolder root)
    {
      SiteMapFolder result = new SiteMapFolder(null);
      result = SearchStartFolderR(root, startfolderId);
      // A matching folder whose own Name is null is also treated as not found, so the root is
      // returned.
      if (result.Name != null)
      {
        return result;
      }
      return root;
    }

    static SiteMapFolder SearchStartFolderR(SiteMapFolder root, string startfolder)
    {
      SiteMapFolder result = new SiteMapFolder(null);
      if (root.ID == startfolder)
      {
        return root;
      }
      else if (root.Folders.Count > 0)
      {
        // Recurses into each folder child until one yields a named result, and returns it on the
        // next iteration; a match in the last child reaches the final return instead. Non-folder
        // children are skipped.
        foreach (SiteMapContainer child in root.Folders)
        {
          if (child is SiteMapFolder && result.Name == null)
          {
            result = SearchStartFolderR((SiteMapFolder)child, startfolder);
          }
          else if (result.Name != null)
          {
            return result;
          }
        }
      }
      return result;
    }

    public static SiteMapFolder GetCapsuleStructure()
    {
      SiteMapFolder retval = new SiteMapFolder();
      FullSelectableDirectory capsuleList = BoardServerInterface.BoardServerInterface.GetCapsulesTree();
      // If the top directory is not selectable, an empty folder with no name or ID set is
      // returned.
      if (capsuleList.IsSelectable)
      {
        retval.Name = capsuleList.Name;
        // The root gets the fixed ID "RootPath" rather than a server path.
        retval.ID = "RootPath";
        GetCapsuleStructureRec(retval, capsuleList);
      }
      return retval;
    }

    private static void GetCapsuleStructureRec(SiteMapFolder folder, ISelectableDirectory capsuleFolder)
    {
      if (capsuleFolder.SubDirectories != null)
      {
        foreach (ISelectableDirectory subDir in capsuleFolder.SubDirectories)
        {
          if (subDir.IsSelectable)
          {
            if (subDir.IsFile)
            {
              // Files become singlecapsule nodes keyed by path, with every ".cpsx" removed from
              // the name, e.g. "Sales.cpsx" becomes "Sales".
              SiteMapNode node = new SiteMapNode()
              {
                Name = subDir.Name.Replace(".cpsx", ""),
                ID = subDir.Path,
                RealName = subDir.Name.Replace(".cpsx", ""),
                NodeType = NodeType.singlecapsule
              };
              folder.AddContainer(node);
            }
            else
            {
              var newfolder = new SiteMapFolder(subDir.Name, folder) { ID = subDir.Path };
              // The subfolder is filled completely before it is added to its parent.
              GetCapsuleStructureRec(newfolder, subDir);
              folder.AddContainer(newfolder);
            }
          }
        }
      }
    }
  }
}

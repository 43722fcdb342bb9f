/*
 * Loads the toolbox definition. When the current context carries a customization string, it is
 * read as an XML list of tool models and wrapped in a single "Objects & Components" group for the
 * screen designer. Otherwise the default groups are read from an XML resource embedded in the
 * assembly. Any failure during loading is rethrown as a BoardClientException with a localized
 * message and the original as inner exception. GetToolboxTools reloads the whole toolbox on each
 * call and returns the active tools of the groups with the requested name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using BoardSharedStructures;
using BoardUtilities.Globalization;

namespace BoardToolbox
{
    public class ToolBoxUtils : IToolBoxUtils
    {
        public ToolBoxGroups LoadToolbox()
        {
            try
            {
                var toolboxCustomization = BoardBaseClasses.BoardContext.Current.ToolboxCustomization;
                return !string.IsNullOrEmpty(toolboxCustomization) ? LoadCustomizedToolbox(toolboxCustomization) : LoadDefaultBoardToolbox();
            }
            catch (Exception e)
            {
                throw new BoardClientException(Localize.Me("Cannot load the toolbox"), e, default(ExceptionTypeEnum));
            }
        }

        public List<ToolModel> LoadToolModels(string toolboxCustomization)
        {
            using (var reader = new StringReader(toolboxCustomization))
            {
                var deserializer = new XmlSerializer(typeof(List<ToolModel>));
                return (List<ToolModel>)deserializer.Deserialize(reader);
            }
        }

        private ToolBoxGroups LoadCustomizedToolbox(string toolboxCustomization)
        {
            var toolModels = LoadToolModels(toolboxCustomization);
            // Every customized tool lands in this one group, so GetToolboxTools finds them only
            // under this name.
            var toolboxGroup = new ToolBoxGroup
            {
                Name = "Objects & Components",
                ContextType = "ScreenDesigner",
                Tools = toolModels.Select(t => t.Tool).ToArray()
            };

            return new ToolBoxGroups
            {
                Groups = new[] { toolboxGroup }
            };
        }

        public ToolBoxGroups LoadDefaultBoardToolbox()
        {
            var assembly = Assembly.GetExecutingAssembly();
            var resourceName = "BoardToolbox.data.toolbox.xml";
            // A missing resource yields a null stream rather than an exception, so it is checked
            // here; when reached through LoadToolbox, the thrown exception is wrapped there.
            var stream = assembly.GetManifestResourceStream(resourceName);
            if (stream == null)
            {
                throw new Exception(string.Format(Localize.Me("Embedded resource '{0}' not found."), resourceName));
            }
            // The true flag lets StreamReader detect the encoding from a byte-order mark.
            using (var sr = new StreamReader(stream, true))
            {
                var deserializer = new XmlSerializer(typeof(ToolBoxGroups));
                var result = (ToolBoxGroups)deserializer.Deserialize(sr);
                return result;
            }
        }

        public List<Tool> GetToolboxTools(string ToolboxGroupName)
        {
            var toolboxTools = LoadToolbox();
            var tools = new List<Tool>();
            foreach (var group in toolboxTools.Groups)
            {
                // Group names match case-sensitively, and a tool counts only when Active is
                // exactly 1.
                if (group.Name.Equals(ToolboxGroupName))
                {
                    foreach (var tool in group.Tools)
                    {
                        if (tool.Active == 1)
                        {
                            tools.Add(tool);
                        }
                    }
                }
            }

            return tools;
        }

        public bool ToolExistsOnlyForMobile(Tool tool)
        {
            // True only for the Chart tool with AvailableInWinClient equal to 0 and
            // AvailableInMobile equal to 1.
            return tool.ToolName == "Chart" && tool.AvailableInWinClient == 0 && tool.AvailableInMobile == 1;
        }
    }
}

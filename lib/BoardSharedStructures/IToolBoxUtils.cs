using System;
using System.Collections.Generic;

namespace BoardSharedStructures
{
    /// <summary>
    /// Loads the definition of the designer's toolbox.
    /// </summary>
    public interface IToolBoxUtils
    {
        /// <summary>
        /// The toolbox: the context's customization when there is one, the default toolbox
        /// otherwise.
        /// </summary>
        ToolBoxGroups LoadToolbox();

        /// <summary>
        /// The tools of a toolbox customization (XML of a list of tool models).
        /// </summary>
        List<ToolModel> LoadToolModels(string toolboxCustomization);

        /// <summary>
        /// The default toolbox.
        /// </summary>
        ToolBoxGroups LoadDefaultBoardToolbox();

        /// <summary>
        /// The active tools of the toolbox group with the given name.
        /// </summary>
        List<Tool> GetToolboxTools(string ToolboxGroupName);

        /// <summary>
        /// True when the tool exists only in the mobile client.
        /// </summary>
        bool ToolExistsOnlyForMobile(Tool tool);
    }
}

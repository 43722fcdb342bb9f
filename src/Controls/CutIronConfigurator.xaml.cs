/*
 * Backs a configuration panel, bound through DataContext = this, that picks a database, a cube and
 * an entity for the reference objects. Each choice is stored as a common value on those objects
 * through ConfigurationControlUtilities, under "SelectedDatabase", "SelectedCubeIdx" or
 * "SelectedEntityIdx", and the getters read it back from there. The choices cascade: setting the
 * database clears cube and entity, and setting the cube clears the entity, with notifications that
 * make the Cubes and Entities lists rebuild.
 */
using BoardBaseClasses;
using BoardClientLibrary;
using BoardServerInterface;
using BoardSharedStructures;
using BoardSharedStructures.BoardBaseClasses;
using BoardUtilities;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace BoardToolbox.Controls
{
    public partial class CutIronConfigurator : BoardRibbonConfigurationControl
    {
        /// <summary>
        /// Cached copies of the last values set through the setters, where -1 means nothing is
        /// chosen. The getters read the common value instead.
        /// </summary>
        private int _SelectedEntityIdx = -1;
        private int _SelectedCubeIdx = -1;

        internal Screen OwnerScreenObj
        {
            // Uses the first reference object's owner screen, so ReferenceObjs must hold at least
            // one item.
            get { return BoardContext.Current.GetScreen(ReferenceObjs[0].OwnerScreen); }
        }

        public bool IsDbEnabled
        {
            // Since && binds tighter than ||, this is true when a reference object exists and the
            // screen is either an unsynchronized core screen or an analytics screen.
            get { return ReferenceObjs != null && ReferenceObjs.Count > 0 && (OwnerScreenObj.ScreenType == ScreenType.CoreScreen && !OwnerScreenObj.IsSynchronized || OwnerScreenObj.ScreenType == ScreenType.AnalyticsScreen); }
        }

        public Dictionary<int, string> Entities
        {
            get
            {
                if (string.IsNullOrEmpty(SelectedDb) || SelectedCubeIdx == -1)
                    return null;
                // Key 0 is taken by the "All" entry. A cube entity index of 0, or a repeated one,
                // would make Add throw because the key already exists.
                var info = new Dictionary<int, string> { { 0, "All" } };
                var dd = BoardContext.Current.GetDataDictionary(SelectedDb);
                var cube = dd.GetCube(SelectedCubeIdx);
                var cubeEntityIdxs = cube.GetCubeEntityIdxs();
                foreach (var cubeEntityIdx in cubeEntityIdxs)
                    info.Add(cubeEntityIdx, dd.Entities[cubeEntityIdx].CoreEntity.Description);
                return info;
            }
        }

        public Dictionary<int, string> Cubes
        {
            get
            {
                if (string.IsNullOrEmpty(SelectedDb))
                    return null;
                var info = new Dictionary<int, string>();
                var cubes = BoardContext.Current.GetDataDictionary(SelectedDb).Cubes;
                // Keeps only cubes whose BigDataMode is not Original and whose data type is
                // process or transaction data, mapping each Idx to its Extended text.
                foreach (var cube in cubes.Where(c => c.BigDataMode != BigDataMode.Original))
                    if (cube.DataType == DataTypeEnum.ProcessData || cube.DataType == DataTypeEnum.TransactionData)
                        info.Add(cube.Idx, cube.Extended);
                return info;
            }
        }

        public string SelectedDb
        {
            get
            {
                if (ReferenceObjs == null || ReferenceObjs.Count == 0)
                    return null;
                return ConfigurationControlUtilities.GetCommonValue("SelectedDatabase", this) as string;
            }
            set
            {
                ConfigurationControlUtilities.SetCommonValue("SelectedDatabase", value, this);
                // Cube and entity indices belong to the previous database, so both cached fields
                // and both common values go back to -1 before the lists are re-announced.
                _SelectedCubeIdx = -1;
                _SelectedEntityIdx = -1;
                ConfigurationControlUtilities.SetCommonValue("SelectedCubeIdx", -1, this);
                ConfigurationControlUtilities.SetCommonValue("SelectedEntityIdx", -1, this);

                NotifyPropertyChanged("SelectedDb");
                NotifyPropertyChanged("Entities");
                NotifyPropertyChanged("Cubes");
                NotifyPropertyChanged("SelectedEntityIdx");
                NotifyPropertyChanged("SelectedCubeIdx");
            }
        }

        public int SelectedEntityIdx
        {
            get
            {
                // Unlike SelectedDb this does not check ReferenceObjs for null. When no common
                // value exists, -1 is returned so no choice is shown.
                if (ReferenceObjs.Count == 0)
                    return -1;
                var idx = ConfigurationControlUtilities.GetCommonValue("SelectedEntityIdx", this) as int?;
                return idx ?? -1;
            }

            set
            {
                // Compares with the cached field, not with the common value the getter returns, so
                // a value equal to the cached one is not written.
                if (_SelectedEntityIdx == value)
                    return;
                _SelectedEntityIdx = value;
                ConfigurationControlUtilities.SetCommonValue("SelectedEntityIdx", value, this);
                NotifyPropertyChanged("SelectedEntityIdx");
            }
        }

        public int SelectedCubeIdx
        {
            get
            {
                if (ReferenceObjs.Count == 0)
                    return -1;
                var idx = ConfigurationControlUtilities.GetCommonValue("SelectedCubeIdx", this) as int?;
                return idx ?? -1;
            }

            set
            {
                if (_SelectedCubeIdx == value)
                    return;

                _SelectedCubeIdx = value;
                ConfigurationControlUtilities.SetCommonValue("SelectedCubeIdx", value, this);
                // The entity list depends on the cube, so a new cube clears the entity choice and
                // raises Entities to rebuild that list.
                ConfigurationControlUtilities.SetCommonValue("SelectedEntityIdx", -1, this);
                _SelectedEntityIdx = -1;
                NotifyPropertyChanged("SelectedEntityIdx");
                NotifyPropertyChanged("SelectedCubeIdx");
                NotifyPropertyChanged("Entities");
            }
        }

        public CutIronConfigurator()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this control's own properties.
            DataContext = this;
        }

        public override void ReferenceObjsIsChanged()
        {
            // Every bound property depends on ReferenceObjs, so each one is raised again after the
            // base handling.
            base.ReferenceObjsIsChanged();
            NotifyPropertyChanged("IsDbEnabled");  
            NotifyPropertyChanged("SelectedDb");
            NotifyPropertyChanged("Entities");
            NotifyPropertyChanged("Cubes");
            NotifyPropertyChanged("SelectedCubeIdx");
            NotifyPropertyChanged("SelectedEntityIdx");
        }

        private void ComboBoxDb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}

/*
 * Drives the tile configurator for one mobile screen by holding its ScreenTileConfiguration and
 * exposing the tile's colours, icon, width and layout text for binding. An
 * UpdateTileConfiguratorMessage selects the screen, and when the screen has no configuration it
 * creates and stores a default one with the capsule's default background and a random resource
 * icon. Layout edits made through the dialog commands drop the cached layout response and call
 * LayoutHasChanged. That method runs the layout again, rebuilds Results and raises change
 * notifications. The next and previous commands move CurrentResultIndex, which GetCurrentResult
 * wraps around, so the bound label, value and colours cycle through the results.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using ImageBrush = System.Windows.Media.ImageBrush;

namespace BoardToolbox.Controls
{
    public class iOSTileConfiguratorViewModel:ViewModelBase
    {
        /// <summary>
        /// When this field is null, each read of Configuration returns a new empty instance that is
        /// not stored here.
        /// </summary>
        private ScreenTileConfiguration _configuration;
        private readonly RelayCommand _changeLayoutCommand;
        private readonly RelayCommand _clearLayoutCommand;
        private readonly RelayCommand _changeTileIconCommand;
        private readonly RelayCommand _previewLayoutCommand;
        private readonly RelayCommand _nextResultCommand;
        private readonly RelayCommand _previousResultCommand;
        private string _screenName;
        /// <summary>
        /// Set only by UpdateTileConfiguratorMessage; it keys both the capsule's screen name
        /// lookups and the tile layout response cache.
        /// </summary>
        private Guid _screenId;

        public RelayCommand NextResultCommand => _nextResultCommand;

        public RelayCommand PreviousResultCommand => _previousResultCommand;

        public RelayCommand PreviewLayoutCommand => _previewLayoutCommand;

        public RelayCommand ChangeLayoutCommand => _changeLayoutCommand;

        public RelayCommand ClearLayoutCommand => _clearLayoutCommand;

        public RelayCommand ChangeTileIconCommand => _changeTileIconCommand;

        public string ScreenName
        {
            get { return _screenName; }
            set
            {
                _screenName = value;
                RaisePropertyChanged("ScreenName");
            }
        }

        /// <summary>
        /// Taken from the update message and given to a new TileLayout when ChangeLayout opens with
        /// no existing layout.
        /// </summary>
        public string Database { get; private set; }

        public ScreenTileConfiguration Configuration
        {
            get
            {
                return _configuration??new ScreenTileConfiguration();
            }

            // Raises every property derived from the configuration, but not LayoutLabel or
            // LayoutResult, which depend on Results and are raised by RefreshTileResults.
            set
            {
                _configuration = value;
                RaisePropertyChanged("Configuration");
                RaisePropertyChanged("TileSizeWidth");
                RaisePropertyChanged("TileBackground");
                RaisePropertyChanged("TileForeground");
                RaisePropertyChanged("TileIcon");
                RaisePropertyChanged("TileIconVisibility");
                RaisePropertyChanged("LayoutTextVisibility");
                RaisePropertyChanged("LayoutTitle");
            }
        }

        public Brush TileBackground
        {
            get
            {
                // An alert background on the current result takes precedence; without a result or
                // its BackgroundHTML, the configured background is used.
                var currentResult = GetCurrentResult();
                if (currentResult != null && currentResult.Background != null && currentResult.Background.BackgroundHTML != null)
                    return new BrushConverter().ConvertFromString(currentResult.Background.BackgroundHTML) as Brush;
                return Configuration.Background;
            }
        }

        public Brush TileForeground
        {
            get
            {
                var currentResult = GetCurrentResult();
                if (currentResult != null && currentResult.Foreground != null)
                    return new BrushConverter().ConvertFromString(currentResult.Foreground) as Brush;
                // Without a result foreground, the text colour is derived to contrast with
                // whatever TileBackground resolves to.
                return HtmlUtils.ContrastBrush(TileBackground);
            }
        }

        public Brush TileIcon => Configuration.Icon;

        /// <summary>
        /// Tiles with an executable layout are drawn at double width, 200 instead of 100.
        /// </summary>
        public double TileSizeWidth => iOSUtils.HasExecutableLayout(Configuration) ? 200 : 100;

        public Visibility TileIconVisibility
        {
            get
            {
                return iOSUtils.HasExecutableLayout(Configuration) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public Visibility LayoutTextVisibility
        {
            get
            {
                // Layout text is shown exactly when the icon is collapsed, that is, when an
                // executable layout exists.
                return TileIconVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public string LayoutTitle
        {
            get
            {
                // Guards the CoreLayout dereference; a non-executable layout has an empty title.
                if (!iOSUtils.HasExecutableLayout(Configuration))
                    return string.Empty;

                return Configuration.Layout.CoreLayout.Title;
            }
        }

        public List<ScreenInfoResult> Results { get; set; }

        /// <summary>
        /// NextResult and PreviousResult can push this out of range; GetCurrentResult brings it
        /// back on the next read.
        /// </summary>
        private int CurrentResultIndex { get; set; }

        private ScreenInfoResult GetCurrentResult()
        {
            if (Results == null || Results.Count <= 0)
                return null;

            // Wraps around in both directions: with 3 results, an index of -1 becomes 2 and an
            // index of 3 becomes 0.
            if (CurrentResultIndex < 0)
                CurrentResultIndex = Results.Count - 1;
            if (CurrentResultIndex >= Results.Count)
                CurrentResultIndex = 0;
            return Results[CurrentResultIndex];
        }

        public string LayoutLabel
        {
            get
            {
                var currentResult = GetCurrentResult();
                // The placeholder texts "Label" and "Result" appear when there are no results.
                if (currentResult == null)
                    return "Label";
                return currentResult.Label;
            }
        }

        public string LayoutResult
        {
            get
            {
                var currentResult = GetCurrentResult();
                if (currentResult == null)
                    return "Result";
                return currentResult.Value;
            }
        }

        public iOSTileConfiguratorViewModel()
        {
            _changeLayoutCommand = new RelayCommand(ChangeLayout);
            _changeTileIconCommand = new RelayCommand(ChangeIcon);
            _clearLayoutCommand = new RelayCommand(ClearLayout);
            _previewLayoutCommand = new RelayCommand(PreviewLayout);
            _nextResultCommand = new RelayCommand(NextResult);
            _previousResultCommand = new RelayCommand(PreviousResult);

            // Updates the displayed name from the current mobile capsule on every compile message;
            // the template list is checked second, so its name wins when both lists contain the
            // screen.
            Messenger.Default.Register<ViewModelUtils.ScreenCompileMessage>(this, m =>
            {
                var capsule = BoardContext.Current.CurrentCapsule;
                if (capsule != null && capsule.IsMobile)
                {
                    if (capsule.ScreenList.ContainsKey(_screenId))
                        ScreenName = capsule.ScreenList[_screenId];
                    if (capsule.ScreenTemplateList.ContainsKey(_screenId))
                        ScreenName = capsule.ScreenTemplateList[_screenId];
                }

            });

            Messenger.Default.Register<ViewModelUtils.UpdateTileConfiguratorMessage>(this, m =>
            {
                var capsule = BoardContext.Current.CurrentCapsule;
                if (capsule != null && capsule.IsMobile)
                {
                    // Creates a default configuration on first use and stores it in the capsule,
                    // so the next message for the same screen finds it.
                    var config = capsule.ScreenTilesConfiguration.GetConfiguration(m.ScreenId);
                    if (config == null)
                    {
                        config = new ScreenTileConfiguration
                        {
                            Background = capsule.GetDefaultTileBackground()
                        };
                        // The icon is chosen from the screen id, and Stretch.Uniform keeps its
                        // aspect ratio.
                        var iconPath = TileIconUtils.GetRandomIcon(m.ScreenId);
                        config.Icon = new ImageBrush(new BoardResourceImage(iconPath))
                        {
                            Stretch = Stretch.Uniform
                        };
                        capsule.ScreenTilesConfiguration.SetConfiguration(m.ScreenId, config);
                    }
                    // The comparison has to happen before Configuration is replaced; results are
                    // rebuilt only when the configuration differs, so reselecting the same one
                    // keeps the current results and index.
                    bool newScreen = config != Configuration;
                    Configuration = config;
                    ScreenName = m.ScreenName;
                    // _screenId and ScreenName must be set before LayoutHasChanged, which uses
                    // both to request the layout response.
                    _screenId = m.ScreenId;
                    Database = m.Database;
                    if (newScreen)
                        LayoutHasChanged();
                }
            });
        }

        private void ChangeIcon()
        {
            // Opens on the background image tab with the current icon; the icon changes only when
            // OK is clicked.
            var window = new CustomBackgroundConfigurationWindow(Configuration.Icon, BackgroundTabs.BackgroundImage);
            var dialog = new BoardModalWindow(window, window.OkButton, window.CancelButton)
            {
                Title = Localize.Me("Tile Icon")
            };

            dialog.WindowClosed += (sender, args) =>
            {
                if (args.ClickedClosingButton.Equals(window.OkButton))
                {
                    // The cast uses as, so a TempProperties value that is not a Brush sets the
                    // icon to null.
                    Configuration.Icon = window.TempProperties as Brush;
                    RaisePropertyChanged("TileIcon");
                }
            };

            dialog.ShowDialog();
        }

        private void PreviewLayout()
        {
            try
            {
                // The preview runs on a clone, so hiding blocks leaves the stored tile layout
                // untouched.
                if (iOSUtils.HasExecutableLayout(Configuration))
                {
                    DataViewLayout layout = new DataViewLayout { CoreLayout = Cloner.Clone(Configuration.Layout.CoreLayout) };
                    foreach (var block in layout.CoreLayout.Blocks)
                    {
                        //Hide blocks that are not configured to be shown on a tile (except labels block)
                        if (!Configuration.Layout.ValueBlocksIds.Contains(block.Key) && Configuration.Layout.LabelBlockId != block.Key)
                            block.Value.Hidden = true;

                    }
                    // The cached response for this capsule and screen is removed before a response
                    // is requested for the modified clone.
                    TileLayoutsResponseCache.Current.RemoveResponse(BoardContext.Current.CurrentCapsule.Path, _screenId);
                    var layoutResponse = TileLayoutsResponseCache.Current.GetResponse(layout, BoardContext.Current.CurrentCapsule.Path, _screenId, ScreenName);
                    ServiceLocator.DialogService.ShowLayoutInDrill(Guid.Empty, layout, layoutResponse);
                }
            }
            catch
            {
                 // Any exception during preview ends in a warning box instead of propagating.
                 ServiceLocator.MessageBoxService.Show("Cannot execute layout.", "Server error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void ClearLayout()
        {
            // Drops the layout and its cached response, then lets LayoutHasChanged recompute the
            // width, the visibilities and Results.
            Configuration.Layout = null;
            TileLayoutsResponseCache.Current.RemoveResponse(BoardContext.Current.CurrentCapsule.Path, _screenId);
            LayoutHasChanged();
        }

        private void ChangeLayout()
        {
            // Edits the existing layout, or a new TileLayout bound to the screen's Database when
            // none is set.
            var layoutWindow = new BoardLayoutConfigurator.LayoutWindow(Configuration.Layout ?? new BoardSharedStructures.TileLayout(Database), false, Localize.Me("Tile"), new List<int>(), true);

            var dialog = new BoardModalWindow(layoutWindow, layoutWindow.OkButton, layoutWindow.CancelButton, layoutWindow.ApplyButton)
            {
                Title = Localize.Me("Tile Layout")
            };

            dialog.WindowClosed += (sender, args) =>
            {
                // OK and Apply both commit the edited layout; only Cancel leaves it unchanged.
                if (!Equals(args.ClickedClosingButton, layoutWindow.CancelButton))
                {
                    // The cast uses as, so a persistent layout that is not a TileLayout sets
                    // Layout to null.
                    Configuration.Layout = (args.DialogContent as BoardLayoutConfigurator.LayoutWindow).PersistentUserLayout as TileLayout;
                    TileLayoutsResponseCache.Current.RemoveResponse(BoardContext.Current.CurrentCapsule.Path, _screenId);
                    LayoutHasChanged();
                }
            };

            dialog.ShowDialog(850, 700, true);
        }

        private void LayoutHasChanged()
        {
            // These notifications are raised first, even when there is no current capsule and the
            // method returns early.
            RaisePropertyChanged("TileSizeWidth");
            RaisePropertyChanged("TileIconVisibility");
            RaisePropertyChanged("LayoutTextVisibility");
            RaisePropertyChanged("LayoutTitle");
            var capsule = BoardContext.Current.CurrentCapsule;
            if (capsule == null)
                return;
            // An exception while fetching or processing leaves Results and the index as they were
            // and skips RefreshTileResults.
            try
            {

                if (iOSUtils.HasExecutableLayout(Configuration))
                {
                    var layoutResponse = TileLayoutsResponseCache.Current.GetResponse(Configuration.Layout, capsule.Path,
                        _screenId,ScreenName);
                    // This view model's own constructor also handles this message, so ScreenName
                    // is refreshed from the capsule.
                    Messenger.Default.Send(new ViewModelUtils.ScreenCompileMessage());
                    // A null response leaves no results and shows the placeholder texts; otherwise
                    // ProcessTileLayout makes one result per row and value block, with a callback
                    // that does nothing.
                    Results = layoutResponse == null
                        ? null
                        : iOSUtils.ProcessTileLayout(
                        (hd, cpsPath, scrId, destFolder) => { },
                        capsule.Path, Configuration.Layout,
                        layoutResponse);
                    // A new result set always starts from the first entry.
                    CurrentResultIndex = 0;
                    RefreshTileResults();
                }
                else
                {
                    Results = null;
                    CurrentResultIndex = 0;
                    RefreshTileResults();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Raises only the properties that depend on the current result, including the alert
        /// colours behind TileBackground and TileForeground.
        /// </summary>
        private void RefreshTileResults()
        {
            RaisePropertyChanged("LayoutLabel");
            RaisePropertyChanged("LayoutResult");
            RaisePropertyChanged("TileForeground");
            RaisePropertyChanged("TileBackground");
        }

        private void PreviousResult()
        {
            // The index may become -1 here; GetCurrentResult wraps it to the last result when the
            // bound properties are read again.
            CurrentResultIndex--;
            RefreshTileResults();
        }

        private void NextResult()
        {
            CurrentResultIndex++;
            RefreshTileResults();
        }

    }
}

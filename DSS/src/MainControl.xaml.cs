/*
 * Hosts a tabbed page with overview, large-files, duplicates, junk-files and web-files sections
 * plus a wizard bar, and routes each wizard button press to a handler chosen by the Tag of the
 * selected tab button. The tab buttons act as a radio group: checking one records it in
 * _selectedTabItem, unchecks the previous one, and replaces the single child of tabContent with
 * that section's shared container. The Press* and Goto* methods are reached from outside through
 * the static DssMainControl; they set view-model states first, then ask a container to switch
 * pages. Save unhooks the shutdown handler and suppresses finalization, so after one Save neither
 * of those repeats it.
 */
namespace DSS
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Shapes;
    using Help = System.Windows.Forms.Help;
    using HelpNavigator = System.Windows.Forms.HelpNavigator;
    using DSS.ViewModel;
    using DSS.Utilities;
    using BELVIVEL.Common;
    using BELVIVEL.Controls;
    using DSS.Controls;
    using DSS.Properties;
    using DSS.Settings;

    /// <summary>
    /// Interaction logic for MainControl.xaml
    /// </summary>
    public partial class MainControl : Page
    {
        /// <summary>
        /// Created once in the constructor and reused each time Overview is shown, so the overview
        /// keeps its state across tab switches.
        /// </summary>
        readonly OverviewTabItem _itemOverview;
        /// <summary>
        /// The tab button whose content is on screen. Its Tag string ("buttonOverview",
        /// "buttonLargeFiles", and so on) picks the handler for every wizard button and the help
        /// topic.
        /// </summary>
        ToggleButton _selectedTabItem;
        /// <summary>
        /// Static handle to the last MainControl built. Other classes reach the Press* and Goto*
        /// methods through it, and it stays null until the constructor runs.
        /// </summary>
        static MainControl _dssMainControl;

        #region constructor and destructor
        public MainControl()
        {
            // InitializeComponent must run first, because tabContent, wizardBar and the tab
            // buttons are only set once the markup is loaded.
            this.InitializeComponent();

            _itemOverview = new OverviewTabItem();
            // Clearing first leaves the overview as the only child of tabContent; any content
            // defined in markup is dropped.
            this.tabContent.Children.Clear();
            this.tabContent.Children.Add(_itemOverview);

            _dssMainControl = this;
            // The Overview shown at start is the selection, and its page sets the wizard bar.
            _selectedTabItem = this.buttonOverview;
            // _selectedTabItem already equals buttonOverview, so if OnTabItemChecked runs for this
            // change it returns at its first test instead of switching tabs.
            this.buttonOverview.IsChecked = true;
            _itemOverview.SwitchPage();
            // Without a Save on the way out, the history is saved on the UI thread as the program ends.
            this.Dispatcher.ShutdownStarted += OnDispatcherShutdownStarted;

            // With KeepAlive, navigation keeps this same page instance, so returning from
            // SettingsPage shows the current tab and scan state instead of a new page.
            this.KeepAlive = true;
        }

        /// <summary>
        /// Scan history is saved when this object is finalized, unless Save already ran on the way
        /// out or at shutdown.
        /// </summary>
        ~MainControl()
        {
            Save();
        }

        void OnDispatcherShutdownStarted(object sender, EventArgs e)
        {
            // Goes through Save so the handler is removed and finalization suppressed, and the
            // finalizer does not save a second time.
            Save();
        }
        #endregion

        #region fields and methods

        public static MainControl DssMainControl
        {
            get
            {
                // Returns null if no MainControl has been constructed yet, so callers depend on
                // construction happening first.
                return _dssMainControl;
            }
        }
        /// <summary>
        /// 大文件查找(overview中)返回上一步
        /// </summary>
        public void GotoOverviewNormal()
        {
            // Only swaps the displayed control. The overview state and the checked tab button are
            // left as they are, so the overview shows whatever page it was last on.
            this.tabContent.Children.Clear();
            this.tabContent.Children.Add(_itemOverview);
        }
        #region Done Button events
        public void PressDoneBtnInOverview()
        {
            // Waiting means the overview is on its start page. Any other state means an embedded
            // large-files search has finished and Done returns to the start.
            if (MainViewModel.MainVM.State == MainViewModel.OverviewState.Waiting)
            {
                if (DSSUtilities.IsStandaloneVertion)
                {
                    // In the standalone build, Done on the overview start page closes the whole
                    // application instead of raising the Done command.
                    Application.Current.MainWindow.Close();
                    return;
                }

                // Raised with this page as the target, so a handler higher in the element tree can
                // act on it.
                Commands.Done.Execute(null, this);
            }
            else // overview  中的大文件查找完成后只有done 按钮
            {
                // The large-files state is reset to Ready before the overview goes back to
                // Waiting, so the next visit to large files starts fresh instead of showing old
                // results.
                LargeFilesFinderViewModel.LargeFilesVM.TaskState = LargeFilesFinderViewModel.LargeFilesTaskState.Ready;
                MainViewModel.MainVM.SetOverviewState(MainViewModel.OverviewState.Waiting);
                OverviewTabItem.OverviewContainer.SwitchPage();
            }

        }
        public void PressDoneBtnInLargeFilesFinder()
        {
            // Same reset as in the overview's Done path. Checking buttonOverview afterwards leaves
            // the tab switch to the Checked handler.
            LargeFilesFinderViewModel.LargeFilesVM.TaskState = LargeFilesFinderViewModel.LargeFilesTaskState.Ready; ; //重置
            MainViewModel.MainVM.SetOverviewState(MainViewModel.OverviewState.Waiting);
            this.buttonOverview.IsChecked = true;

        }
        public void PressDoneBtnInDupFinder()
        {
            // The bar is reset to Help, Settings and Done, the set the overview start page uses,
            // before returning there.
            SetWizardBar(BELVIVEL.Controls.BUTTONS.BUTTON_HELP | BELVIVEL.Controls.BUTTONS.BUTTON_SETTING | BELVIVEL.Controls.BUTTONS.BUTTON_DONE);
            MainViewModel.MainVM.SetOverviewState(MainViewModel.OverviewState.Waiting);
            this.buttonOverview.IsChecked = true;

        }
        public void PressDoneBtnInJunkFilesFinder()
        {
            // Ends the same way as the duplicates Done: the bar is reset to the overview set, the
            // overview goes back to Waiting and its tab is checked.
            SetWizardBar(BELVIVEL.Controls.BUTTONS.BUTTON_HELP | BELVIVEL.Controls.BUTTONS.BUTTON_SETTING | BELVIVEL.Controls.BUTTONS.BUTTON_DONE);
            MainViewModel.MainVM.SetOverviewState(MainViewModel.OverviewState.Waiting);
            this.buttonOverview.IsChecked = true;

        }
        /// <summary>
        /// Back and Next in the web-files section both give the Help and Done bar and show the web
        /// Start view.
        /// </summary>
        public void PressBackBtnInWebFiles()
        {
            // modify done button status
            SetWizardBar(BUTTONS.BUTTON_HELP | BUTTONS.BUTTON_DONE);

            WebFilesTabItem.WebFilesContainer.SwitchToView(WebFilesTabItem.WebFilesView.Start);
        }
        /// <summary>
        /// Cancel behaves exactly like Done here, so it returns to the overview start page.
        /// </summary>
        public void PressCancelBtnInWebFiles()
        {
            // modify done button status
            PressDoneBtnInWebFiles();
        }
        #endregion

        #region Back Button events
        /// <summary>
        /// Picks the target of Back from the scan mode and the rescan flags. A standalone scan
        /// returns to the large-files start page. Otherwise Back goes to the overview results
        /// whenever some overview section still holds results that were not rescanned, and to the
        /// overview start page only when none do. Example: large rescan true, junk and web hidden,
        /// duplicates visible with its rescan true; every test fails and GotoOverviewStart runs.
        /// </summary>
        public void PressBackBtnInLargeFilesFinder()
        {
            if (LargeFilesFinderViewModel.LargeFilesVM.TaskScanMode == ScanMode.Individule)
            {
                // Clears the previous top-size results and the progress list so the start page
                // shows no leftovers.
                LargeFilesFinderViewModel.LargeFilesVM.TaskState = LargeFilesFinderViewModel.LargeFilesTaskState.Ready;
                LargeFilesFinderViewModel.LargeFilesVM.ClearResult4TopSize();
                LargeFilesFinderViewModel.LargeFilesVM.InitScanProgressList();
                LargeFilesTabItem.LargeFilesContainer.SwitchPage();
                return;
            }
            // No rescan means this search came from the overview results page, so Back returns
            // there.
            if (!LargeFilesFinderViewModel.LargeFilesVM.IsRescan)
            {
                GotoOverviewResult();
                return;
            }
            // Junk and web sections have no rescan flag, so if either is visible its results are
            // still current and the results page is kept.
            if (MainViewModel.MainVM.SectionVisibilityJunkFiles == Visibility.Visible
                || MainViewModel.MainVM.SectionVisibilityWebFiles == Visibility.Visible)
            {
                //有一个不kou扫描项，就不返回扫描页面
                GotoOverviewResult();
                return;
            }
            // A visible duplicates section that is not being rescanned still holds results, so the
            // results page is kept for it.
            if (MainViewModel.MainVM.SectionVisibilityDuplicateFiles == Visibility.Visible
                && !DuplicatesFinderViewModel.DuplicatesVM.IsRescan)
            {
                //有一个不扫描项，就不返回扫描页面
                GotoOverviewResult();
                return;
            }

            GotoOverviewStart();
        }

        /// <summary>
        /// Back on the overview always resets to Waiting and the start page, whatever results were
        /// shown.
        /// </summary>
        public void PressBackBtnInOverview()
        {
            SetWizardBar(BUTTONS.BUTTON_HELP | BUTTONS.BUTTON_SETTING | BUTTONS.BUTTON_DONE);

            // Assigned directly here, while the other paths call SetOverviewState. SwitchPage then
            // shows the page that matches the new state.
            MainViewModel.MainVM.State = MainViewModel.OverviewState.Waiting;
            OverviewTabItem.OverviewContainer.SwitchPage();
        }

        /// <summary>
        /// Mirrors PressBackBtnInLargeFilesFinder with the roles of duplicates and large files
        /// swapped. A standalone duplicates scan returns to its own start page with the
        /// overview-style bar.
        /// </summary>
        public void PressBackBtnInDupFilesFinder()
        {
            if (DuplicatesFinderViewModel.DuplicatesVM.TaskScanMode == ScanMode.Individule)
            {
                SetWizardBar(BUTTONS.BUTTON_HELP | BUTTONS.BUTTON_SETTING | BUTTONS.BUTTON_DONE);
                DupFinderContainer.DPContainer.GotoDupStartPage();
                return;
            }
            if (!DuplicatesFinderViewModel.DuplicatesVM.IsRescan)
            {
                GotoOverviewResult();
                return;
            }
            if (MainViewModel.MainVM.SectionVisibilityJunkFiles == Visibility.Visible
                || MainViewModel.MainVM.SectionVisibilityWebFiles == Visibility.Visible)
            {
                //有一个不kou扫描项，就不返回扫描页面
                GotoOverviewResult();
                return;
            }
            // A visible large-files section that is not being rescanned keeps the overview results
            // page.
            if (MainViewModel.MainVM.SectionVisibilityLargeFiles == Visibility.Visible
                && !LargeFilesFinderViewModel.LargeFilesVM.IsRescan)
            {
                //有一个不扫描项，就不返回扫描页面
                GotoOverviewResult();
                return;
            }

            GotoOverviewStart();
        }

        public void PressBackBtnInJunkFilesFinder()
        {
            // Junk-files Back gives a bar without Settings, matching the Help and Done set that
            // SetTabToggleButtonStatus gives this section.
            SetWizardBar(BUTTONS.BUTTON_HELP | BUTTONS.BUTTON_DONE);
            JunkFileContainer.JFContainer.GotoJunkStartPage();
        }
        public void PressNextBtnInWebFiles()
        {
            SetWizardBar(BUTTONS.BUTTON_HELP | BUTTONS.BUTTON_DONE);
            WebFilesTabItem.WebFilesContainer.SwitchToView(WebFilesTabItem.WebFilesView.Start);
        }
        public void PressDoneBtnInWebFiles()
        {
            // Like the other section Done handlers: the bar is reset to the overview set, the
            // state goes to Waiting and the tab goes back to Overview.
            SetWizardBar(BUTTONS.BUTTON_HELP | BUTTONS.BUTTON_SETTING | BUTTONS.BUTTON_DONE);
            MainViewModel.MainVM.SetOverviewState(MainViewModel.OverviewState.Waiting);
            this.buttonOverview.IsChecked = true;

        }
        #endregion


        #region 大文件扫描恢复
        /// <summary>
        /// 转到大文件查找页面(主页过来的，独立的大文件查找页面)
        /// </summary>
        public void GotoLargeFilesFinderMainUI()
        {
            // The Ready state and the cleared results make SwitchPage open the large-files search
            // at its start instead of at old results.
            LargeFilesFinderViewModel.LargeFilesVM.TaskState = LargeFilesFinderViewModel.LargeFilesTaskState.Ready;
            LargeFilesFinderViewModel.LargeFilesVM.ClearResult4TopSize();
            LargeFilesFinderViewModel.LargeFilesVM.InitScanProgressList();

            LargeFilesTabItem.LargeFilesContainer.SwitchPage();
        }
        /// <summary>
        /// 转到大文件查找结果页面(主页overview扫描完成过来的)
        /// </summary>
        public void GotoLargeFilesResult()
        {
            // The tab is checked first. The Checked handler's switch sets the state to Ready, so
            // ScanFinish is set after it, and SwitchPage then shows the finished results.
            this.buttonLargeFiles.IsChecked = true;

            LargeFilesFinderViewModel.LargeFilesVM.TaskState = LargeFilesFinderViewModel.LargeFilesTaskState.ScanFinish;
            LargeFilesTabItem.LargeFilesContainer.SwitchPage();
        }
        /// <summary>
        /// 回到overview结果页面
        /// </summary>
        public void GotoOverviewResult()
        {
            // The ScanDone state makes the overview's SwitchPage show the results page rather than
            // the start page.
            this.buttonOverview.IsChecked = true;
            MainViewModel.MainVM.SetOverviewState(MainViewModel.OverviewState.ScanDone);
            _itemOverview.SwitchPage();
        }
        /// <summary>
        /// 回到overview开始页面(扫描完成时，前一页是开始页，也要同样回到开始页)
        /// </summary>
        public void GotoOverviewStart()
        {
            // Same order as GotoOverviewResult, but with the Waiting state, so the start page is
            // shown.
            this.buttonOverview.IsChecked = true;
            MainViewModel.MainVM.SetOverviewState(MainViewModel.OverviewState.Waiting);

            _itemOverview.SwitchPage();
        }
        #endregion

        #region 重复文件扫描恢复
        /// <summary>
        /// 回到重复文件扫描结果界面
        /// </summary>
        public void GotoDuplicatesResult()
        {
            // Checking the tab runs the duplicates switch, which goes to the start page. Finish is
            // set after that so SwitchPage then brings up the results.
            this.buttonDuplicates.IsChecked = true;

            DuplicatesFinderViewModel.DuplicatesVM.DupModelState = DuplicatesFinderViewModel.DupTaskState.Finish;
            DupFinderContainer.DPContainer.SwitchPage();
        }
        #endregion
        #endregion

        #region implement methods
        public void Save()
        {
            // Removing the handler and suppressing finalization mean neither shutdown nor the
            // finalizer calls SaveHistory again after this call.
            this.Dispatcher.ShutdownStarted -= OnDispatcherShutdownStarted;
            MainViewModel.MainVM.SaveHistory();
            GC.SuppressFinalize(this);
        }

        public void SetWizardBar(BELVIVEL.Controls.BUTTONS buttons)
        {
            // BUTTONS values are combined with |, and the bar shows exactly the buttons in the
            // combined value.
            this.wizardBar.Show = buttons;
        }
        /// <summary>
        /// AdjustControlsByVersion
        /// </summary>
        void AdjustControlsByVersion()
        {
            if (DSSUtilities.IsStandaloneVertion)
            {
                // Hidden alone keeps the layout space; height 0 also removes the gap the bar would
                // leave.
                this.wizardBar.Height = 0;
                this.wizardBar.Visibility = Visibility.Hidden;
            }            
        }

        void ShowSettingsPage()
        {
            // NavigationService is null when the page is not hosted in a navigation container. In
            // that case the Settings button does nothing.
            if (null != this.NavigationService)
            {
                this.NavigationService.Navigate(new SettingsPage());
            }
        }
        void OnWizardButton(object sender, RoutedEventArgs e)
        {
            // The wizard bar raises WizardButtonEventArgs. The button pressed, together with the
            // selected tab's Tag, decides which handler runs.
            WizardButtonEventArgs args = e as WizardButtonEventArgs;
            switch (args.Button)
            {
                case BELVIVEL.Controls.BUTTONS.BUTTON_HELP:
                    if (DSSUtilities.IsStandaloneVertion)
                    {
                        // The help file is looked up two directory levels above the module path.
                        // For example, if the path were C:\A\B\C\m.exe, the file would be read
                        // from C:\A\B.
                        string modulePath = DSSUtilities.GetModulePath();
                        string parentPath = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(modulePath));
                        string path = parentPath + "\\PowerDesk.chm";

                        switch (_selectedTabItem.Tag as string)
                        {
                            case "buttonOverview":
                                // The standalone build passes the resource string straight to the
                                // help viewer as a topic id. A tab Tag not listed shows no help.
                                Help.ShowHelp(null, path, HelpNavigator.TopicId, Properties.Resources.HELP_ID_OVERVIEW);
                                break;
                            case "buttonLargeFiles":
                                Help.ShowHelp(null, path, HelpNavigator.TopicId, Properties.Resources.HELP_ID_LARGEFILE);
                                break;
                            case "buttonDuplicates":
                                Help.ShowHelp(null, path, HelpNavigator.TopicId, Properties.Resources.HELP_ID_DUPLICATE);
                                break;
                            case "buttonTempFiles":
                                Help.ShowHelp(null, path, HelpNavigator.TopicId, Properties.Resources.HELP_ID_JUNKFILE);
                                break;
                            case "buttonWebFiles":
                                Help.ShowHelp(null, path, HelpNavigator.TopicId, Properties.Resources.HELP_ID_WEBFILE);
                                break;
                        }
                    } // in the dss standalone
                    else
                    {
                        switch (_selectedTabItem.Tag as string)
                        {
                            case "buttonOverview":
                                // Outside the standalone build, the id is parsed to int for the
                                // library Help command. int.Parse throws FormatException if the
                                // resource is not numeric.
                                int helpOverviewId = int.Parse(Properties.Resources.HELP_ID_OVERVIEW);
                                BELVIVEL.Common.Commands.Help.Execute(helpOverviewId, this);
                                break;
                            case "buttonLargeFiles":
                                int helpLargefileId = int.Parse(Properties.Resources.HELP_ID_LARGEFILE);
                                BELVIVEL.Common.Commands.Help.Execute(helpLargefileId, this);
                                break;
                            case "buttonDuplicates":
                                int helpDuplicateId = int.Parse(Properties.Resources.HELP_ID_DUPLICATE);
                                BELVIVEL.Common.Commands.Help.Execute(helpDuplicateId, this);
                                break;
                            case "buttonTempFiles":
                                int helpJunkfileId = int.Parse(Properties.Resources.HELP_ID_JUNKFILE);
                                BELVIVEL.Common.Commands.Help.Execute(helpJunkfileId, this);
                                break;
                            case "buttonWebFiles":
                                int helpWebfileId = int.Parse(Properties.Resources.HELP_ID_WEBFILE);
                                BELVIVEL.Common.Commands.Help.Execute(helpWebfileId, this);
                                break;
                            default:
                                break;
                        }
                    }// in the power desk
                    break;
                case BELVIVEL.Controls.BUTTONS.BUTTON_SETTING:
 
                    ShowSettingsPage();
                    break;
                case BELVIVEL.Controls.BUTTONS.BUTTON_BACK:
                    // Tags not listed fall back to GoBackToDefaultPage, which redisplays whichever
                    // tab button is checked.
                    switch (_selectedTabItem.Tag as string)
                    {
                        case "buttonOverview":
                            PressBackBtnInOverview();
                            break;
                        case "buttonLargeFiles":
                            PressBackBtnInLargeFilesFinder();
                            break;
                        case "buttonDuplicates":
                            PressBackBtnInDupFilesFinder();
                            break;
                        case "buttonTempFiles":
                            PressBackBtnInJunkFilesFinder();
                            break;
                        case "buttonWebFiles":
                            PressBackBtnInWebFiles();
                            break;
                        default:
                            GoBackToDefaultPage();
                            break;
                    }
                    break;
                // Only the web-files section handles Next. On every other tab the press is
                // ignored.
                case BELVIVEL.Controls.BUTTONS.BUTTON_NEXT:
                    if (_selectedTabItem.Tag != null)
                    {
                        switch (_selectedTabItem.Tag as string)
                        {
                            case "buttonWebFiles":
                                PressNextBtnInWebFiles();
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case BELVIVEL.Controls.BUTTONS.BUTTON_CANCEL:
                    // Cancel is also handled only for web files, where it does the same as Done.
                    if (_selectedTabItem.Tag != null)
                    {
                        switch (_selectedTabItem.Tag as string)
                        {
                            case "buttonWebFiles":
                                PressCancelBtnInWebFiles();
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case BELVIVEL.Controls.BUTTONS.BUTTON_DONE:
                    switch (_selectedTabItem.Tag as string)
                    {
                        case "buttonOverview":
                            PressDoneBtnInOverview();
                            break;
                        case "buttonLargeFiles":
                            PressDoneBtnInLargeFilesFinder();
                            break;
                        case "buttonDuplicates":
                            PressDoneBtnInDupFinder();
                            break;
                        case "buttonTempFiles":
                            PressDoneBtnInJunkFilesFinder();
                            break;
                        case "buttonWebFiles":
                            PressDoneBtnInWebFiles();
                            break;
                        default:
                            // A selected button with an unknown or missing Tag makes Done close
                            // the main window.
                            Application.Current.MainWindow.Close();
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 返回到前一个选择的界面
        /// </summary>
        void GoBackToDefaultPage()
        {
            // Maps each tab button to the control it shows. The containers come from static
            // properties, so each is the same instance SwitchTabItem adds.
            Dictionary<ToggleButton, UserControl> tabs = new Dictionary<ToggleButton, UserControl>() 
            { {buttonOverview, _itemOverview}, 
                {buttonLargeFiles, LargeFilesTabItem.LargeFilesContainer}, 
                {buttonDuplicates, DupFinderContainer.DPContainer},
                {buttonTempFiles, JunkFileContainer.JFContainer},
                {buttonWebFiles, WebFilesTabItem.WebFilesContainer }};

            foreach (KeyValuePair<ToggleButton, UserControl> tab in tabs.Where(delegate(KeyValuePair<ToggleButton, UserControl> tab)
            {
                bool? isSelectedButton = tab.Key.IsChecked;
                // True only for a button whose IsChecked is true. Both false and null
                // (indeterminate) are skipped.
                return isSelectedButton.GetValueOrDefault() && isSelectedButton.HasValue;
            }))
            {
                // The first checked button found replaces the content and the loop stops. If no
                // button is checked, tabContent is left unchanged.
                this.tabContent.Children.Clear();
                this.tabContent.Children.Add(tab.Value);
                break;
            }
        }
        #region 两种主页面切换不同的子控件
        /// <summary>
        /// 切换到其他子控件时toggle button要切换
        /// </summary>
        /// <param name="button"></param>
        #region Overview UI 相关的处理
        void ToggleSelectedButton(ToggleButton button)
        {
            if (_selectedTabItem != null)
            {
                // _selectedTabItem is moved to the new button before the old one is unchecked.
                // Otherwise OnTabItemUnchecked would see the old button still selected and check
                // it again.
                ToggleButton previousButton = _selectedTabItem;
                _selectedTabItem = button;
                previousButton.IsChecked = false;
            }
        }
        #region TabItem Event
        void OnTabItemChecked(object sender, RoutedEventArgs e)
        {
            ToggleButton button = sender as ToggleButton;
            // Clicking the tab already on screen, or setting its IsChecked again in code, does
            // nothing, so its page is not reset.
            if (button == _selectedTabItem)
            {
                return;
            }
            if (Commands.ExpiredMessage.CanExecute(null, this))
            {
                // When the expired message can run, the click is undone and the message shown.
                // Selection and content stay on the previous tab.
                button.IsChecked = false;
                Commands.ExpiredMessage.Execute(null, this);
                return;
            }
            ToggleSelectedButton(button);

            // Set again here because ToggleSelectedButton only assigns it when there was a
            // previous selection.
            _selectedTabItem = button;
            SwitchTabItem(button);
        }
        void OnTabItemUnchecked(object sender, RoutedEventArgs e)
        {
            ToggleButton button = sender as ToggleButton;
            // Keeps the selected tab checked: a click that would uncheck it is reverted. Any other
            // button keeps its unchecked state.
            button.IsChecked = (button == _selectedTabItem);
        }
        #endregion
        /// <summary>
        /// 设置点击的tab item时显示的内容
        /// 函数中先清除，确保每次点击只有一个子控件
        /// button overview==>button large files==>button duplicates==>button temp files==>button webfiles
        /// </summary>
        /// <param name="btn"></param>
        void SwitchTabItem(ToggleButton btn)
        {
            // A button with no Tag returns before the content is cleared, so the current tab stays
            // on screen.
            if (btn.Tag == null)
                return;
            if (this.tabContent != null && this.tabContent.Children.Count > 0)
            {
                try
                {
                    this.tabContent.Children.Clear();
                }
                catch (Exception)
                {
                }
            }
            switch (btn.Tag as string)
            {
                //默认overview，largefile//大文件
                case "buttonOverview":
                    this.tabContent.Children.Add(_itemOverview);
                    break;
                case "buttonLargeFiles":
                    this.tabContent.Children.Add(LargeFilesTabItem.LargeFilesContainer);
                    //当切换到largefile时，state要切换到ready.主要是加这个为了解决largefile切换到overview，再切回到largefile时在页面中添加了一层
                    LargeFilesFinderViewModel.LargeFilesVM.TaskState = LargeFilesFinderViewModel.LargeFilesTaskState.Ready;
                    // With TaskState just set to Ready, SwitchPage shows the large-files start
                    // page.
                    LargeFilesTabItem.LargeFilesContainer.SwitchPage();
                    break;
                case "buttonDuplicates":
                    this.tabContent.Children.Add(DupFinderContainer.DPContainer);

                    // Each tab opens at its start page, so results left in a section are not shown
                    // by clicking its tab.
                    DupFinderContainer.DPContainer.GotoDupStartPage();
                    break;
                case "buttonTempFiles":
                    this.tabContent.Children.Add(JunkFileContainer.JFContainer);

                    JunkFileContainer.JFContainer.GotoJunkStartPage();
                    break;
                case "buttonWebFiles":
                    this.tabContent.Children.Add(WebFilesTabItem.WebFilesContainer);

                    WebFilesTabItem.WebFilesContainer.GotoWebStartPage();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 设置toggle treeBtn的可点击状态
        /// </summary>
        /// <param name="currentTab"></param>
        /// <param name="isEnabled"></param>
        public void SetTabToggleButtonStatus(string currentTab, bool isEnabled)
        {
            // Enables or disables the other tab buttons together. In every branch but Overview,
            // the current tab's own button is left as it is. An unknown currentTab changes
            // nothing. Example: ("LargeFilesFinder", false) disables Overview, Duplicates, Temp
            // Files and Web Files and sets Help, Settings and Done on the wizard bar.
            switch (currentTab)
            {
                case "Overview":
                    // On the Overview branch the large-files tab text is set to pure blue (0, 0,
                    // 255).
                    this.buttonLargeFiles.Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 255));
                    this.buttonLargeFiles.IsEnabled = isEnabled;
                    this.buttonDuplicates.IsEnabled = isEnabled;
                    this.buttonTempFiles.IsEnabled = isEnabled;
                    this.buttonWebFiles.IsEnabled = isEnabled;

                    // The overview button is forced on whatever isEnabled says, so the overview
                    // can still be reached.
                    this.buttonOverview.IsEnabled = true;

                    this.SetWizardBar(BELVIVEL.Controls.BUTTONS.BUTTON_HELP | BELVIVEL.Controls.BUTTONS.BUTTON_SETTING | BELVIVEL.Controls.BUTTONS.BUTTON_DONE);
                    break;
                case "LargeFilesFinder":
                    this.buttonOverview.IsEnabled = isEnabled;
                    this.buttonDuplicates.IsEnabled = isEnabled;
                    this.buttonTempFiles.IsEnabled = isEnabled;
                    this.buttonWebFiles.IsEnabled = isEnabled;
                    this.SetWizardBar(BELVIVEL.Controls.BUTTONS.BUTTON_HELP | BELVIVEL.Controls.BUTTONS.BUTTON_SETTING | BELVIVEL.Controls.BUTTONS.BUTTON_DONE);
                    break;
                case "DuplicateFilesFinder":
                    this.buttonOverview.IsEnabled = isEnabled;
                    this.buttonLargeFiles.IsEnabled = isEnabled;
                    this.buttonTempFiles.IsEnabled = isEnabled;
                    this.buttonWebFiles.IsEnabled = isEnabled;
                    this.SetWizardBar(BELVIVEL.Controls.BUTTONS.BUTTON_HELP | BELVIVEL.Controls.BUTTONS.BUTTON_SETTING | BELVIVEL.Controls.BUTTONS.BUTTON_DONE);
                    break;
                case "JunkFilesCleaner":
                    this.buttonOverview.IsEnabled = isEnabled;
                    this.buttonLargeFiles.IsEnabled = isEnabled;
                    this.buttonDuplicates.IsEnabled = isEnabled;
                    this.buttonWebFiles.IsEnabled = isEnabled;
                    // The junk-files and web-files sections get a bar without Settings. The other
                    // sections keep it.
                    this.SetWizardBar(BELVIVEL.Controls.BUTTONS.BUTTON_HELP | BELVIVEL.Controls.BUTTONS.BUTTON_DONE);
                    break;
                case "WebFilesCleaner":
                    this.buttonOverview.IsEnabled = isEnabled;
                    this.buttonLargeFiles.IsEnabled = isEnabled;
                    this.buttonDuplicates.IsEnabled = isEnabled;
                    this.buttonTempFiles.IsEnabled = isEnabled;
                    this.SetWizardBar(BELVIVEL.Controls.BUTTONS.BUTTON_HELP | BELVIVEL.Controls.BUTTONS.BUTTON_DONE);
                    break;

            }

        }
        #endregion
        #endregion
        #endregion
    }
}

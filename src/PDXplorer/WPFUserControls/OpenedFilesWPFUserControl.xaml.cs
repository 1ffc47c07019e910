/*
 * Shows the opened packages in a WPF list where each row has a close button. The button raises
 * OnCloseButtonClick with that package's absolute path and leaves the actual closing to
 * subscribers. The list starts bound to PDXComparerUIProcessor's opened files and can be rebound
 * through SetItemsSource.
 */
namespace PDXplorer.WPFUserControls
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using PDXComparerUI;

    /// <summary>
    /// Interaction logic for OpenedFilesWPFUserControl.xaml
    /// </summary>
    public partial class OpenedFilesWPFUserControl : UserControl
    {
        public delegate void CloseOpenFileEventHandler(object sender, CloseOpenFileEventArgs args);

        public event CloseOpenFileEventHandler OnCloseButtonClick;


        public OpenedFilesWPFUserControl()
        {
            this.InitializeComponent();
            listViewOpenedFiles.ItemsSource = PDXComparerUIProcessor.GetOpenedPDXPackageFiles();
        }

        public void SetItemsSource(IEnumerable<PDXComparerUI.PDXComparerPackageUI> packagesUI)
        {
            listViewOpenedFiles.ItemsSource = packagesUI;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // This relies on each row's button having its PDXComparerPackageUI bound to Tag.
            PDXComparerPackageUI packageToRemove = (sender as Button).Tag as PDXComparerPackageUI;
            string absolutePackagePath = packageToRemove.AbsolutePDXPackagePath;
            CloseOpenFileEventArgs args = new CloseOpenFileEventArgs();
            args.PackagePath = absolutePackagePath;

            // When no handler is attached, the click does nothing.
            if (OnCloseButtonClick != null)
            {
                OnCloseButtonClick(this, args);
            }
        }
    }
}

using System;

namespace Framework.Presenter
{
    internal static class Program
    {
        /// <summary>
        /// Creates the app bar and its presenter, attaches the saved applications and runs the bar.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            AppBar.AppBar appBar = new AppBar.AppBar();
            Presenter presenter = new Presenter(appBar);
            presenter.AttachApps();
            System.Windows.Forms.Application.Run(appBar);
        }
    }
}

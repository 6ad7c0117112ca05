using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using IxreDor.Models;
using System.Windows.Browser;
using IxreDor.Models.Common;
using IxreDor.Views.Windows;

namespace IxreDor
{
	public partial class App : Application
	{
        /// <summary>
        /// One start window is created with the application and reused, so every Escape press shows
        /// this same window.
        /// </summary>
        StartWindow _startWindow = new StartWindow();

		public App()
		{
			this.Startup += this.OnApplicationStartup;
			this.Exit += this.OnApplicationExit;
            this.UnhandledException += this.OnApplicationUnhandledException;


			InitializeComponent();
		}

		private void OnApplicationStartup(object sender, StartupEventArgs e)
		{
            Game game = Game.Current;
            game.Initialize();

            _startWindow.DataContext = game.Player;
            _startWindow.Show();

            // Escape reopens the same start window that opens at start-up.
            InputManager.Current.Subscribe(Key.Escape, this.OnShowMenu);

            Shell MainShell = new Shell(){ DataContext = game };
            // Key presses reach the game only through this handler, which republishes each key to
            // InputManager subscribers, Escape included.
            MainShell.KeyDown += this.OnShellKeyDown;
			// Load the main application
			RootVisual = MainShell;
		}

        private void OnShowMenu(Key a_key)
        {
            _startWindow.Show();
        }
        private void OnShellKeyDown(object sender, KeyEventArgs e)
        {
            InputManager.Current.Publish(e.Key);
        }

        private void OnApplicationExit(object sender, EventArgs e)
		{

		}

		private void OnApplicationUnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
		{
			// If the app is running outside of the debugger then report the exception using
			// the browser's exception mechanism. On IE this will display it a yellow alert 
			// icon in the status bar and Firefox will display a script error.
			if (!Debugger.IsAttached)
			{

				// NOTE: This will allow the application to continue running after an exception has been thrown
				// but not handled. 
				e.Handled = true;
				// Reporting is deferred to the dispatcher so the browser calls run after the
				// exception handler has returned.
				Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
			}
		}
		private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
		{
			try
			{
				string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
				// Double quotes become single quotes and CRLF becomes a literal \n, so the message
				// fits inside the double-quoted JavaScript string passed to Eval.
				errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", "\\n");

				HtmlPage.Window.Eval("alert(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");");
	
				// Throwing in the page shows the error as a browser script error as well as the
				// alert.
				HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");");
			}
			catch (System.Exception)
			{
			}
		}
    }
}

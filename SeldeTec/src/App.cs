namespace SeldeTec
{
    using System;
    using System.IO;
    using System.Windows;

    using SeldeTec.Logics.Core;
    using SeldeTec.Tracer;

    /// <summary>
    /// The start of the program: tracing, the logic parts and one main window.
    /// </summary>
    public class App : System.Windows.Application
    {
        private LogicController logicController;

        [STAThread]
        public static void Main()
        {
            new App().Run();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            string logFolder = Path.Combine(FileSystemInfo.AppDataPath(FileSystemInfo.SpecialFolder.Localdata, true), "Logs");
            TraceManager.RegisterDiagnosticTraceWriter(logFolder, "SeldeTec");
            TraceManager.EnableDiagnosticLogs();

            this.logicController = LogicController.Create();
            this.logicController.Initialize();

            this.MainWindow = new Window { Title = "SeldeTec", Width = 1024, Height = 768 };
            this.MainWindow.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (this.logicController != null)
            {
                this.logicController.Dispose();
            }

            base.OnExit(e);
        }
    }
}

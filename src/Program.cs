using System;
using System.IO;
using System.Windows.Forms;

namespace TaldeLio
{
  static class Program
  {
    /// <summary>
    /// Opens the Code window on the SQL file named by the first argument, marking the second.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
      string code = File.ReadAllText(args[0]);
      string search = args.Length > 1 ? args[1] : "";
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new CodeForm(code, search));
    }
  }
}

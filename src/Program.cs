/*
 * Starts the application. Main decrypts a DES-encrypted assembly file that sits beside the
 * executable and loads it from memory. It then asks that assembly's validation class for a
 * registration status and records the result in validxml.isValid before handing control to the
 * single-instance wrapper.
 */
namespace IxdaVik
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows.Forms;

    internal static class Program
    {
        /// <summary>
        /// SuperToolBar reads this by name through reflection, so it must stay public static and
        /// keep this exact name.
        /// </summary>
        public static Assembly _23tyx = null;

        [DllImport("KERNEL32.DLL", EntryPoint = "RtlZeroMemory")]
        public static extern bool ZeroMemory(IntPtr Destination, int Length);

        private static MemoryStream LoadFontFile(string sInputFilename, string sFontCode)
        {
            // The key string is pinned so that its characters can be overwritten with zeros after
            // use; the length in bytes is two per UTF-16 character.
            GCHandle handle = GCHandle.Alloc(sFontCode, GCHandleType.Pinned);
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            // The key and the IV both come from the ASCII bytes of the same string, and DES needs
            // exactly 8 bytes for each, so the string must be 8 ASCII characters long.
            provider.Key = Encoding.ASCII.GetBytes(sFontCode);
            provider.IV = Encoding.ASCII.GetBytes(sFontCode);
            FileStream stream = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
            ICryptoTransform transform = provider.CreateDecryptor();
            CryptoStream stream2 = new CryptoStream(stream, transform, CryptoStreamMode.Read);
            MemoryStream stream3 = new MemoryStream();
            BinaryReader reader = new BinaryReader(stream2);
            byte[] buffer = new byte[Convert.ToInt32(stream.Length)];
            stream2.Read(buffer, 0, Convert.ToInt32(stream.Length));
            stream3.Write(buffer, 0, buffer.Length);
            stream3.Flush();
            ZeroMemory(handle.AddrOfPinnedObject(), sFontCode.Length * 2);
            handle.Free();
            return stream3;
        }

        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            string sFontCode = "CHANGEME";
            MemoryStream stream = LoadFontFile(Application.StartupPath + @"\FontClass.dll", sFontCode);
            _23tyx = Assembly.Load(stream.ToArray());
            stream.Close();
            stream.Dispose();
            object obj2 = _23tyx.CreateInstance("FontClass.FontValidationClass");
            string a = obj2.GetType().GetMethod("CheckRegistration").Invoke(obj2, null).ToString();
            // There are three outcomes. "needx" marks the copy as unregistered, "notinstalled"
            // shows a message and exits before any form is created, and any other value counts as
            // valid.
            if (!a.Equals("needx"))
            {
                if (a.Equals("notinstalled"))
                {
                    MessageBox.Show("This application has not been installed from a msi file. Please install with the setup file.");
                    Application.Exit();
                    return;
                }
                validxml.isValid = true;
            }
            else
            {
                validxml.isValid = false;
            }
            new InsureSingleInstanceClass().Run(Environment.GetCommandLineArgs());
        }
    }
}

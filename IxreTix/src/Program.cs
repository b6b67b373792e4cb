using System;
using System.Windows.Forms;
using CardLibrary.GenericReaders;

namespace IxreTix
{
    static class Program
    {
        /// <summary>
        /// IxreTix.exe ReaderInterface [readerName]: opens the editor on the reader interface named
        /// in the first argument, and on the reader named in the second when there is one.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Mifare1KReader.ReaderInterface readerInterface = (Mifare1KReader.ReaderInterface)Enum.Parse(typeof(Mifare1KReader.ReaderInterface), args[0]);
            if (args.Length > 1)
                Application.Run(new Mifare1KEditor("es", readerInterface, args[1]));
            else
                Application.Run(new Mifare1KEditor("es", readerInterface));
        }
    }
}

/*
 * The steps run in a fixed order, and each reader is closed before the next interface is opened.
 * The first listed PC/SC reader is used again for the monitor, and the numeric argument is read
 * only at the very end.
 */
using System;
using CardLibrary;
using CardLibrary.GenericReaders;
using CardLibrary.Readers;
using Error;

namespace Ejemplo
{
    /// <summary>
    /// Ejemplo.exe código: the library calls the editor does not make. It lists the PC/SC readers
    /// and reads the card in each, watches the first one for card changes, halts a card read
    /// through the Evolis interface, logs an error with the code given and prints that code's text.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            DeviceNameList lectores = DeviceNameList.GetPCSCReaders();
            foreach (DeviceName lector in lectores)
                Console.WriteLine("Lector PC/SC \"{0}\", se muestra como \"{1}\"", lector.ReaderName, lector.DisplayName);

            Mifare1KReader pcsc = new Mifare1KReader(Mifare1KReader.ReaderInterface.SCardspecificPCSC);
            pcsc.Open();
            // Reader names come here from SpringCardEspecificPCSCReader, not from lectores. When
            // ReadInfo gives null, the line below prints "ninguna tarjeta".
            foreach (string lector in new SpringCardEspecificPCSCReader().GetPCSCReaders())
            {
                CardInfo info = pcsc.ReadInfo(lector);
                Console.WriteLine("En \"{0}\": {1}", lector, info == null ? "ninguna tarjeta" : "tarjeta " + info.IDString);
            }
            pcsc.Close();

            GenericPCSCardReader monitor = new GenericPCSCardReader();
            // The handler casts the event args to read the state and the ATR. An ATR size is
            // printed only when a card buffer came with the change, and 0 otherwise.
            monitor.onSCardStatusChange += (sender, e) =>
            {
                GenericPCSCardReader.ScardStatusChangedEventArgs cambio = (GenericPCSCardReader.ScardStatusChangedEventArgs)e;
                Console.WriteLine("Monitor de \"{0}\": estado 0x{1:X4}, ATR de {2} bytes", lectores[0].DisplayName, cambio.readerState, cambio.cardBuffer == null ? 0 : cambio.cardBuffer.Size);
            };
            // lectores[0] needs at least one listed PC/SC reader, or the index is out of range.
            monitor.StartMonitor(lectores[0].ReaderName);
            monitor.StopMonitor();

            Mifare1KReader evolis = new Mifare1KReader(Mifare1KReader.ReaderInterface.Evolis);
            evolis.Open();
            CardInfo tarjeta = evolis.ReadInfo();
            Console.WriteLine("Evolis: tarjeta {0}", tarjeta.IDString);
            // Once Deselect has halted the card, ReadSector with the six-byte FF key may throw.
            // The try prints either outcome, so the example goes on to Close.
            evolis.Deselect(tarjeta);
            try
            {
                evolis.ReadSector(tarjeta, 1, new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF });
                Console.WriteLine("Evolis, tras Deselect: la tarjeta responde");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Evolis, tras Deselect: {0}", ex.Message);
            }
            evolis.Close();

            // args[0] must be present and hold an integer, or this line throws. The same code is
            // passed to clsError and to clsTypeError.ErrorDesc.
            int codigo = int.Parse(args[0]);
            clsError error = new clsError("Ejemplo.Main", codigo, "Error de 'prueba'", "Registrado por el ejemplo");
            Console.WriteLine("clsError: {0}, código {1}, \"{2}\"", error.Fuente, error.Codigo, error.Desc);
            Console.WriteLine("clsTypeError.ErrorDesc({0}): {1}", codigo, clsTypeError.ErrorDesc(codigo));
        }
    }
}

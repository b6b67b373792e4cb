/*
 * Exercises library calls directly, outside the editor. These are the translation of reader names
 * taken from the PCSC_READERS environment variable, the parsing of a multistring reader list, the
 * single event of the card-state monitor, and the loss of a card after Deselect. The variable is
 * set only around the part that reads it and is restored in a finally block, so other tests see
 * its earlier value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CardLibrary;
using CardLibrary.GenericReaders;
using CardLibrary.Readers;
using CV2200Library;
using SpringCardPCSC;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The libraries' calls that the editor does not make.
    /// </summary>
    public class LectoresTests
    {
        [Fact]
        public void LosNombresDeLosLectoresSeTraducen()
        {
            // The earlier value is kept so the finally block can restore it; when it was null,
            // restoring null removes the variable.
            string antes = Environment.GetEnvironmentVariable("PCSC_READERS");
            Environment.SetEnvironmentVariable("PCSC_READERS", "CASTLES EZ710BU_CL 0;CASTLES EZ710BU 1;Otro lector");
            try
            {
                DeviceNameList lista = DeviceNameList.GetPCSCReaders();
                // Both CASTLES EZ710BU names show as VELDETO2200, with _CL becoming CL, while a
                // name without that prefix passes through unchanged.
                Assert.Equal(new[] { "VELDETO2200 CL 0", "VELDETO2200 1", "Otro lector" }, lista.Select(d => d.DisplayName));
                // ReaderName keeps the untranslated name, in the order the SpringCard reader lists
                // them.
                Assert.Equal(new SpringCardEspecificPCSCReader().GetPCSCReaders(), lista.Select(d => d.ReaderName));

                Mifare1KReader pcsc = new Mifare1KReader(Mifare1KReader.ReaderInterface.SCardspecificPCSC);
                pcsc.Open();
                // The second listed reader gives card info through the SCardspecificPCSC interface
                // but null through Evolis.
                Assert.NotNull(pcsc.ReadInfo(lista[1].ReaderName));
                pcsc.Close();
                Assert.Null(new Mifare1KReader(Mifare1KReader.ReaderInterface.Evolis).ReadInfo(lista[1].ReaderName));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PCSC_READERS", antes);
            }

            // Translation also happens on Add, Insert and AddRange, not only when the list is
            // built from readers; Insert at 0 puts the _CL entry first, which explains the
            // expected order.
            DeviceName añadido = new DeviceName { DisplayName = "CASTLES EZ710BU 2" };
            DeviceName insertado = new DeviceName { DisplayName = "CASTLES EZ710BU_CL 3" };
            DeviceName deUnaColeccion = new DeviceName { DisplayName = "CASTLES EZ710BU 4" };
            DeviceNameList otra = new DeviceNameList();
            otra.Add(añadido);
            otra.Insert(0, insertado);
            otra.AddRange(new[] { deUnaColeccion });
            Assert.Equal(new[] { "VELDETO2200 CL 3", "VELDETO2200 2", "VELDETO2200 4" }, otra.Select(d => d.DisplayName));
        }

        [Fact]
        public void UnaMultistringDaSusNombres()
        {
            // Two names, each ended by a null character, followed by an empty name that closes the
            // list.
            string grupos = "SCard$DefaultReaders\0Lectores\0\0";
            // The count goes in as the size of the result and comes back as the number of names
            // found, 2, while the array keeps 4 slots with the unused ones null.
            int cuantos = 4;
            string[] nombres = (string[])new VELDETO2200().ParseMultistring(ref grupos, ref cuantos);
            Assert.Equal(2, cuantos);
            Assert.Equal(new[] { "SCard$DefaultReaders", "Lectores", null, null }, nombres);
        }

        [Fact]
        public void ElMonitorAvisaDelEstadoDelLector()
        {
            GenericPCSCardReader lector = new GenericPCSCardReader();
            List<GenericPCSCardReader.ScardStatusChangedEventArgs> cambios = new List<GenericPCSCardReader.ScardStatusChangedEventArgs>();
            lector.onSCardStatusChange += (sender, e) => cambios.Add((GenericPCSCardReader.ScardStatusChangedEventArgs)e);

            // Starting and stopping at once must still raise exactly one change event for the
            // first reader.
            lector.StartMonitor(SCARD.Readers[0]);
            lector.StopMonitor();

            GenericPCSCardReader.ScardStatusChangedEventArgs cambio = Assert.Single(cambios);
            Assert.Equal(0x20u, cambio.readerState);
            Assert.Equal(20, cambio.cardBuffer.Size);
        }

        [Fact]
        public void UnaTarjetaDeseleccionadaNoRespondeHastaLeerlaDeNuevo()
        {
            byte[] clave = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
            Mifare1KReader evolis = new Mifare1KReader(Mifare1KReader.ReaderInterface.Evolis);
            Assert.True(evolis.Open());
            try
            {
                CardInfo info = evolis.ReadInfo();
                // After Deselect the same CardInfo no longer reaches the card, and the error
                // message is the one a missing card gives.
                evolis.Deselect(info);
                Exception ex = Assert.ThrowsAny<Exception>(() => evolis.ReadSector(info, 1, clave));
                Assert.Equal("Tarjeta no encontrada", ex.Message);

                // A fresh ReadInfo selects the card again, and the read gives 48 bytes, the three
                // data blocks of 16.
                info = evolis.ReadInfo();
                Assert.Equal(48, evolis.ReadSector(info, 1, clave).Length);
            }
            finally
            {
                evolis.Close();
            }
        }
    }
}

/*
 * Runs the same read and write sequences through Mifare1KReader for each reader interface. Abrir
 * opens the first PC/SC reader by name and reads the card's info before any sector call. Sector
 * numbers come from the interface's enum value plus one, so interfaces sharing a card do not
 * overwrite each other's data, and only the sector 0 test uses sector 0. Each test closes the
 * reader in a finally block, and the read-only test also writes the usual trailer back.
 */
using System;
using System.Linq;
using CardLibrary;
using CardLibrary.GenericReaders;
using SpringCardPCSC;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each reader interface through Mifare1KReader, called as the editor calls it, against the
    /// simulated reader of its stand-in. Every interface works on a sector of its own, as the two
    /// VELDETO and the two PC/SC interfaces share a card.
    /// </summary>
    public class Mifare1KReaderTests
    {
        private static readonly byte[] ClaveGeneral = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
        /// <summary>
        /// This key differs from the card's key A and is used only to make authentication fail.
        /// </summary>
        private static readonly byte[] ClaveErronea = { 0x00, 0x11, 0x22, 0x33, 0x44, 0x55 };

        private static Mifare1KReader Abrir(Mifare1KReader.ReaderInterface ri, out CardInfo info)
        {
            // Every interface gets the first PC/SC reader's name.
            Mifare1KReader reader = new Mifare1KReader(ri) { ReaderName = SCARD.Readers[0] };
            // Open and ReadInfo must both succeed, as every sector call takes the CardInfo.
            Assert.True(reader.Open());
            info = reader.ReadInfo();
            Assert.NotNull(info);
            return reader;
        }

        [Theory]
        [InlineData(Mifare1KReader.ReaderInterface.Evolis, "Contraseña inválida")]
        [InlineData(Mifare1KReader.ReaderInterface.VELDETO6600, "Contraseña inválida")]
        [InlineData(Mifare1KReader.ReaderInterface.VELDETO4200, "CasMifareAuth ERROR: Access was denied")]
        [InlineData(Mifare1KReader.ReaderInterface.VELDETO2200, "CasMifareAuth ERROR: Access was denied")]
        [InlineData(Mifare1KReader.ReaderInterface.SCardspecificPCSC, "MifareClassicRead ERROR: Authentication failed")]
        [InlineData(Mifare1KReader.ReaderInterface.EWTJ680, "Cannot read sector")]
        [InlineData(Mifare1KReader.ReaderInterface.GenericPCSC, "Authentication failed")]
        public void LoEscritoSeLeeYUnaClaveErroneaFalla(Mifare1KReader.ReaderInterface ri, string errorDeClave)
        {
            // One sector per interface: enum value 0 uses sector 1, value 1 uses sector 2, and so
            // on.
            byte sector = (byte)(1 + (int)ri);
            // Data is shifted by the enum value, so one interface's leftovers cannot pass for
            // another's write; value 2 gives bytes 102 to 149.
            byte[] datos = Enumerable.Range(100, 48).Select(i => (byte)(i + (int)ri)).ToArray();
            byte[] bloque = Enumerable.Range(0, 16).Select(i => (byte)(0xA0 + i)).ToArray();
            CardInfo info;
            Mifare1KReader reader = Abrir(ri, out info);
            try
            {
                // The UID string is eight upper-case hex digits, that is, four bytes.
                Assert.Matches("^[0-9A-F]{8}$", info.IDString);
                reader.WriteSector(info, sector, ClaveGeneral, datos);
                // ReadSector gives back exactly the 48 data bytes that WriteSector took.
                Assert.Equal(datos, reader.ReadSector(info, sector, ClaveGeneral));

                reader.WriteBlock(info, sector, 1, ClaveGeneral, bloque);
                // ReadSectorComplete adds the trailer for 64 bytes; block 1 now holds the
                // WriteBlock data while block 0 keeps the sector write's.
                byte[] completo = reader.ReadSectorComplete(info, sector, ClaveGeneral);
                Assert.Equal(64, completo.Length);
                Assert.Equal(datos.Take(16), completo.Take(16));
                Assert.Equal(bloque, completo.Skip(16).Take(16));
                // Bytes 54 to 57 are the trailer's access bytes and 69, untouched by the data
                // writes.
                Assert.Equal(new byte[] { 0xFF, 0x07, 0x80, 0x69 }, completo.Skip(54).Take(4));

                // Each interface reports a wrong key in its own words, given per case in
                // InlineData.
                Exception ex = Assert.ThrowsAny<Exception>(() => reader.ReadSector(info, sector, ClaveErronea));
                Assert.Contains(errorDeClave, ex.Message);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// A trailer whose access bits make block 0 read-only (EF 07 81) stops the sector write
        /// with an error, even though blocks 1 and 2 could be written; the trailer is put back.
        /// </summary>
        [Theory]
        [InlineData(Mifare1KReader.ReaderInterface.Evolis)]
        [InlineData(Mifare1KReader.ReaderInterface.VELDETO6600)]
        [InlineData(Mifare1KReader.ReaderInterface.VELDETO2200)]
        [InlineData(Mifare1KReader.ReaderInterface.SCardspecificPCSC)]
        [InlineData(Mifare1KReader.ReaderInterface.EWTJ680)]
        [InlineData(Mifare1KReader.ReaderInterface.GenericPCSC)]
        public void UnBloqueDeSoloLecturaHaceFallarLaEscrituraDelSector(Mifare1KReader.ReaderInterface ri)
        {
            byte sector = (byte)(1 + (int)ri);
            // Both keys are FF with the usual access bytes; this is written back in the finally
            // block.
            byte[] trailer = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x07, 0x80, 0x69, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
            byte[] bloque0SoloLectura = (byte[])trailer.Clone();
            bloque0SoloLectura[6] = 0xEF;
            bloque0SoloLectura[8] = 0x81;
            CardInfo info;
            Mifare1KReader reader = Abrir(ri, out info);
            try
            {
                // The new trailer keeps key A FF, so the general key still authenticates for the
                // write below and for the restore.
                reader.WriteBlock(info, sector, 3, ClaveGeneral, bloque0SoloLectura);
                // Only the throw is checked, not which blocks were written before it.
                Assert.ThrowsAny<Exception>(() => reader.WriteSector(info, sector, ClaveGeneral, new byte[48]));
            }
            finally
            {
                // This runs even when the assertion fails, so the sector is left writable for
                // other tests.
                reader.WriteBlock(info, sector, 3, ClaveGeneral, trailer);
                reader.Close();
            }
        }

        /// <summary>
        /// A key that the PC/SC reader does not load (five bytes, not six) is an error for a read
        /// and a write, not zeros read or nothing written.
        /// </summary>
        [Fact]
        public void UnaClaveQueElLectorPCSCNoCargaFalla()
        {
            // Same sector as the GenericPCSC case in the other tests.
            byte sector = 1 + (int)Mifare1KReader.ReaderInterface.GenericPCSC;
            byte[] claveCorta = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
            CardInfo info;
            Mifare1KReader reader = Abrir(Mifare1KReader.ReaderInterface.GenericPCSC, out info);
            try
            {
                // The message names the key-loading step, so the short key fails there and not as
                // a later authentication error.
                Assert.Contains("PCSCMifareLoadKeys", Assert.ThrowsAny<Exception>(() => reader.ReadSector(info, sector, claveCorta)).Message);
                // A block write with the short key fails in the same way.
                Assert.Contains("PCSCMifareLoadKeys", Assert.ThrowsAny<Exception>(() => reader.WriteBlock(info, sector, 1, claveCorta, new byte[16])).Message);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Sector 0 is read and written as blocks 1 and 2 only; block 0 keeps the card's UID.
        /// </summary>
        [Theory]
        [InlineData(Mifare1KReader.ReaderInterface.Evolis)]
        [InlineData(Mifare1KReader.ReaderInterface.VELDETO6600)]
        [InlineData(Mifare1KReader.ReaderInterface.VELDETO2200)]
        [InlineData(Mifare1KReader.ReaderInterface.SCardspecificPCSC)]
        [InlineData(Mifare1KReader.ReaderInterface.EWTJ680)]
        [InlineData(Mifare1KReader.ReaderInterface.GenericPCSC)]
        public void ElSector0SoloTieneLosBloques1Y2(Mifare1KReader.ReaderInterface ri)
        {
            // 32 bytes, as sector 0 has two data blocks; values differ per interface by its enum
            // value.
            byte[] datos = Enumerable.Range(0, 32).Select(i => (byte)(i * 3 + (int)ri)).ToArray();
            CardInfo info;
            Mifare1KReader reader = Abrir(ri, out info);
            try
            {
                // For sector 0 WriteSector takes 32 bytes instead of 48.
                reader.WriteSector(info, 0, ClaveGeneral, datos);
                Assert.Equal(datos, reader.ReadSector(info, 0, ClaveGeneral));
                byte[] completo = reader.ReadSectorComplete(info, 0, ClaveGeneral);
                // After the write, block 0 still begins with the card's IDLen UID bytes.
                Assert.Equal(info.ID.Take(info.IDLen), completo.Take(info.IDLen));
                // The written data sits at bytes 16 to 47, blocks 1 and 2.
                Assert.Equal(datos, completo.Skip(16).Take(32));
            }
            finally
            {
                reader.Close();
            }
        }
    }
}

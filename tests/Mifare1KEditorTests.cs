/*
 * Drives the Mifare1KEditor form through its buttons and named controls. Pulsar clicks a button
 * and closes any message box the click opens, returning that box's text. Card state is prepared
 * and checked apart from the form with a separate Evolis-interface reader through EnLaTarjeta, so
 * assertions compare what the form shows with what is on the card. Tests that change a sector key
 * restore it in a finally block, so the card is left with the general key for later tests.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CardLibrary;
using CardLibrary.GenericReaders;
using IxreTix;
using SpringCardPCSC;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The editor's jobs, through the form as Main builds it and its own buttons, on the Evolis
    /// stand-in unless a test says otherwise. Each test works on sectors of its own (8 to 15; the
    /// reader tests use 0 to 7) and leaves their keys as it found them.
    /// </summary>
    public class Mifare1KEditorTests
    {
        /// <summary>
        /// This is the exact message for a malformed key; for key B the same text comes prefixed
        /// with "KEY B: ".
        /// </summary>
        private const string ClaveMalFormada = "La clave debe tener 12 dígitos hexadecimales";
        /// <summary>
        /// Key A, and also the key B that CambiarClaveA writes into every trailer.
        /// </summary>
        private static readonly byte[] ClaveGeneral = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };

        private static T Buscar<T>(Form form, string nombre) where T : Control
        {
            // Find also searches nested controls and the first match is taken; a name with no
            // match throws IndexOutOfRangeException.
            return (T)form.Controls.Find(nombre, true)[0];
        }

        private static TextBox ClaveDelSector(Form form, int sector)
        {
            // Map entries are named dataSector with a one-based number, so sector 14 is
            // dataSector15, and each holds exactly one TextBox for that sector's own key.
            return Buscar<Control>(form, "dataSector" + (sector + 1)).Controls.OfType<TextBox>().Single();
        }

        private static Color ColorDelSector(Form form, int sector)
        {
            // The entry's background is the read result the tests assert: DarkGreen for read, Red
            // for failed, White for not yet read.
            return Buscar<Control>(form, "dataSector" + (sector + 1)).BackColor;
        }

        /// <summary>
        /// Clicks the button and gives the text of the message box the click opens, which it closes;
        /// null when none opens.
        /// </summary>
        private static string Pulsar(Form form, string boton)
        {
            // This is set only by the timer's handler, so it stays null when no modal form opens.
            string mensaje = null;
            // PerformClick does not return while a modal message box runs its own message loop;
            // that loop still dispatches this Windows Forms timer, so the tick is what closes the
            // box and lets the click finish.
            using (Timer cerrar = new Timer { Interval = 50 })
            {
                cerrar.Tick += (s, e) =>
                {
                    foreach (Form abierto in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        // The text comes from the box's non-public msgbox_text field; if several
                        // modal forms are open, the last one read wins.
                        mensaje = (string)abierto.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(abierto);
                        abierto.Close();
                    }
                };
                cerrar.Start();
                Buscar<Button>(form, boton).PerformClick();
            }
            return mensaje;
        }

        private static Mifare1KEditor Abrir(Mifare1KReader.ReaderInterface ri)
        {
            // Built in Spanish without a reader name, unlike the GenericPCSC test, which passes
            // one.
            Mifare1KEditor form = new Mifare1KEditor("es", ri);
            // The form is shown so its controls exist and are visible, as PerformClick does
            // nothing on a control that cannot be selected.
            form.Show();
            return form;
        }

        /// <summary>
        /// Does something on the card past the editor, with the Evolis reader.
        /// </summary>
        private static T EnLaTarjeta<T>(Func<Mifare1KReader, CardInfo, T> accion)
        {
            // A new reader is opened and closed around each action, so the card is read
            // independently of the form's own reader.
            Mifare1KReader reader = new Mifare1KReader(Mifare1KReader.ReaderInterface.Evolis);
            reader.Open();
            try
            {
                return accion(reader, reader.ReadInfo());
            }
            finally
            {
                reader.Close();
            }
        }

        private static byte[] LeerEnLaTarjeta(byte sector, byte[] clave)
        {
            // Gives all 64 bytes of the sector, trailer included, so callers can take offsets past
            // 48.
            return EnLaTarjeta((reader, info) => reader.ReadSectorComplete(info, sector, clave));
        }

        private static void CambiarClaveA(byte sector, byte[] claveActual, byte[] nueva)
        {
            // Trailer layout is key A (6 bytes), the access bytes FF 07 80 and the byte 69, then
            // key B as six FF; it is written to block 3 authenticating with the current key A.
            byte[] trailer = nueva.Concat(new byte[] { 0xFF, 0x07, 0x80, 0x69 }).Concat(ClaveGeneral).ToArray();
            EnLaTarjeta((reader, info) => { reader.WriteBlock(info, sector, 3, claveActual, trailer); return true; });
        }

        [Fact]
        public void LeerTarjetaMuestraLaTarjetaYTodosLosSectores()
        {
            // The first PC/SC reader is passed by name, and the window title must end with it in
            // brackets.
            string lector = SCARD.Readers[0];
            using (Mifare1KEditor form = new Mifare1KEditor("es", Mifare1KReader.ReaderInterface.GenericPCSC, lector))
            {
                form.Show();
                // A read that succeeds opens no message box.
                Assert.Null(Pulsar(form, "button1"));

                Assert.EndsWith("[" + lector + "]", form.Text);
                Assert.Equal("ID: 043B7E10", Buscar<Label>(form, "cardInfo1").Text);
                // With the general key, all 16 sectors must read and turn DarkGreen.
                for (int sector = 0; sector < 16; sector++)
                    Assert.Equal(Color.DarkGreen, ColorDelSector(form, sector));
            }
        }

        /// <summary>
        /// A sector the general key does not open is read with its own key; a wrong own key marks
        /// it failed and the sectors after it are read all the same.
        /// </summary>
        [Fact]
        public void UnSectorSeLeeConSuPropiaClave()
        {
            byte[] clave = { 0x14, 0x14, 0x14, 0x14, 0x14, 0x14 };
            // Sector 14's key A becomes six 0x14 bytes, so the general key no longer opens it.
            CambiarClaveA(14, ClaveGeneral, clave);
            try
            {
                using (Mifare1KEditor form = Abrir(Mifare1KReader.ReaderInterface.Evolis))
                {
                    // A wrong own key for sector 14, to see the failure marked.
                    ClaveDelSector(form, 14).Text = "11 11 11 11 11 11";
                    Assert.Null(Pulsar(form, "button1"));
                    Assert.Equal(Color.Red, ColorDelSector(form, 14));
                    // The failure in 14 does not stop the read of 15.
                    Assert.Equal(Color.DarkGreen, ColorDelSector(form, 15));

                    ClaveDelSector(form, 14).Text = "14 14 14 14 14 14";
                    Assert.Null(Pulsar(form, "button1"));
                    Assert.Equal(Color.DarkGreen, ColorDelSector(form, 14));
                }
            }
            finally
            {
                // The changed key is passed as the current one, since it is what opens the trailer
                // now.
                CambiarClaveA(14, clave, ClaveGeneral);
            }
        }

        [Fact]
        public void MostrarUnSector()
        {
            byte[] clave = { 0x09, 0x09, 0x09, 0x09, 0x09, 0x09 };
            CambiarClaveA(9, ClaveGeneral, clave);
            try
            {
                using (Mifare1KEditor form = Abrir(Mifare1KReader.ReaderInterface.Evolis))
                {
                    // A read shows the selected sector, 0, as it was read: here, failed.
                    Buscar<TextBox>(form, "pass").Text = "00 00 00 00 00 00";
                    Pulsar(form, "button1");
                    Assert.Equal(Color.Red, Buscar<RichTextBox>(form, "sectorData").BackColor);
                    Assert.False(form.btnEscribirSector.Enabled);
                    // The read is repeated with the right general key so the other sectors load;
                    // sector 9 still fails because its key A was changed.
                    Buscar<TextBox>(form, "pass").Text = "FF FF FF FF FF FF";
                    Pulsar(form, "button1");
                    NumericUpDown selectorSector = Buscar<NumericUpDown>(form, "selectorSector");
                    NumericUpDown selectorBloque = Buscar<NumericUpDown>(form, "selectorBloque");

                    // A click in the map shows the sector; sector 0 leaves block 0 out.
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(Buscar<Control>(form, "dataSector1"), new object[] { EventArgs.Empty });
                    // The reflected OnClick call above acts as a mouse click on dataSector1, the
                    // entry of sector 0.
                    Assert.Equal(0, selectorSector.Value);
                    // Block 0 of sector 0 holds the UID, so its panel is hidden and the block
                    // selector starts at 1.
                    Assert.False(Buscar<Panel>(form, "panelBloque1").Visible);
                    Assert.Equal(1, selectorBloque.Minimum);

                    // Any other sector brings block 0 back, and the sector text has three lines,
                    // one per data block.
                    selectorSector.Value = 8;
                    Assert.True(Buscar<Panel>(form, "panelBloque1").Visible);
                    Assert.Equal(3, Buscar<RichTextBox>(form, "sectorData").Lines.Length);
                    Buscar<RadioButton>(form, "radioHex").Checked = true;
                    // In hex view each line is 16 two-digit values, each followed by a space, so
                    // the line ends with one; sector 8 holds zeros on this card.
                    Assert.Equal(string.Join(" ", Enumerable.Repeat("00", 16)) + " ", Buscar<RichTextBox>(form, "sectorData").Lines[0]);
                    selectorBloque.Value = 2;
                    // The single-block read box holds the selected block with no trailing space.
                    Assert.Equal(string.Join(" ", Enumerable.Repeat("00", 16)), Buscar<TextBox>(form, "bloqueIndividualLeer").Text);
                    Assert.True(form.btnEscribirSector.Enabled);

                    // The sector whose read failed can't be written.
                    selectorSector.Value = 9;
                    // Failure state is kept per sector, so moving from 8 to 9 switches the buttons
                    // off again.
                    Assert.Equal(Color.Red, Buscar<RichTextBox>(form, "sectorData").BackColor);
                    Assert.False(form.btnEscribirSector.Enabled);
                    Assert.False(form.btnChangePassword.Enabled);
                    Assert.False(Buscar<Button>(form, "btnEscribirBloque").Enabled);
                }
            }
            finally
            {
                // The changed key is again the current key for the restore.
                CambiarClaveA(9, clave, ClaveGeneral);
            }
        }

        [Fact]
        public void EscribirUnBloque()
        {
            using (Mifare1KEditor form = Abrir(Mifare1KReader.ReaderInterface.Evolis))
            {
                // The card is read before any write, as in each editor write test here.
                Pulsar(form, "button1");
                Buscar<NumericUpDown>(form, "selectorSector").Value = 10;
                // Tab 1 of tabEscribir holds the single-block write box.
                Buscar<TabControl>(form, "tabEscribir").SelectedIndex = 1;
                Buscar<NumericUpDown>(form, "selectorBloque").Value = 2;
                Buscar<TextBox>(form, "bloqueIndividualEscribir").Text = "48 4F 4C 41 00 01 02 03 04 05 06 07 08 09 0A 0B";

                Assert.Equal("Datos escritos", Pulsar(form, "btnEscribirBloque"));

                // After the write, the read box shows the written bytes.
                Assert.Equal("48 4F 4C 41 00 01 02 03 04 05 06 07 08 09 0A 0B", Buscar<TextBox>(form, "bloqueIndividualLeer").Text);
                // Block 2 starts at byte 32 of the sector; its first eight bytes are checked on
                // the card through a separate reader.
                Assert.Equal(new byte[] { 0x48, 0x4F, 0x4C, 0x41, 0, 1, 2, 3 }, LeerEnLaTarjeta(10, ClaveGeneral).Skip(32).Take(8));
            }
        }

        [Fact]
        public void EscribirUnSector()
        {
            using (Mifare1KEditor form = Abrir(Mifare1KReader.ReaderInterface.Evolis))
            {
                Pulsar(form, "button1");
                Buscar<NumericUpDown>(form, "selectorSector").Value = 11;
                // The three text boxes give the 48 data bytes; block 3, the trailer, is not
                // written this way.
                Buscar<TextBox>(form, "sectorBloque1").Text = "10 11 12 13 14 15 16 17 18 19 1A 1B 1C 1D 1E 1F";
                Buscar<TextBox>(form, "sectorBloque2").Text = "20 21 22 23 24 25 26 27 28 29 2A 2B 2C 2D 2E 2F";
                Buscar<TextBox>(form, "sectorBloque3").Text = "30 31 32 33 34 35 36 37 38 39 3A 3B 3C 3D 3E 3F";

                Assert.Equal("Datos escritos", Pulsar(form, "btnEscribirSector"));

                // Bytes 0x10 to 0x3F in order means the three blocks were written back to back.
                Assert.Equal(Enumerable.Range(0x10, 48).Select(i => (byte)i), LeerEnLaTarjeta(11, ClaveGeneral).Take(48));
            }
        }

        /// <summary>
        /// New keys A and B replace the trailer's, its access bytes stay; the old key no longer
        /// reads the sector, the new one, as the sector's own key, does and changes them back.
        /// </summary>
        [Fact]
        public void CambiarLasClavesDeUnSector()
        {
            using (Mifare1KEditor form = Abrir(Mifare1KReader.ReaderInterface.Evolis))
            {
                Pulsar(form, "button1");
                Buscar<NumericUpDown>(form, "selectorSector").Value = 12;
                // Keys are accepted with or without spaces between bytes, as the two fields show.
                Buscar<TextBox>(form, "txtKeyA").Text = "A0 A1 A2 A3 A4 A5";
                Buscar<TextBox>(form, "txtKeyB").Text = "B0B1B2B3B4B5";

                Assert.Equal("Datos escritos", Pulsar(form, "btnChangePassword"));

                // Only the new key A opens the sector now, and bytes 48 onward are its trailer.
                byte[] trailer = LeerEnLaTarjeta(12, new byte[] { 0xA0, 0xA1, 0xA2, 0xA3, 0xA4, 0xA5 }).Skip(48).ToArray();
                // From trailer offset 6, the access bytes and 69 are kept, and the new key B
                // follows.
                Assert.Equal(new byte[] { 0xFF, 0x07, 0x80, 0x69, 0xB0, 0xB1, 0xB2, 0xB3, 0xB4, 0xB5 }, trailer.Skip(6));
                // Reading again with the general key now fails sector 12.
                Pulsar(form, "button1");
                Assert.Equal(Color.Red, ColorDelSector(form, 12));

                // With its own key set, sector 12 reads again, and the key change after it returns
                // the sector to the general key, as the last read checks.
                ClaveDelSector(form, 12).Text = "A0 A1 A2 A3 A4 A5";
                Pulsar(form, "button1");
                Assert.Equal(Color.DarkGreen, ColorDelSector(form, 12));
                Buscar<NumericUpDown>(form, "selectorSector").Value = 12;
                Assert.Equal("Datos escritos", Pulsar(form, "btnChangePassword"));
                Assert.Equal(new byte[] { 0xFF, 0x07, 0x80, 0x69 }, LeerEnLaTarjeta(12, ClaveGeneral).Skip(54).Take(4));
            }
        }

        [Fact]
        public void UnaClaveQueNoTiene12DigitosSeRechaza()
        {
            using (Mifare1KEditor form = Abrir(Mifare1KReader.ReaderInterface.Evolis))
            {
                Buscar<TextBox>(form, "pass").Text = "FF FF FF";
                // A three-byte key is rejected before the card is read, so sector 0 stays White.
                Assert.Equal(ClaveMalFormada, Pulsar(form, "button1"));
                Assert.Equal(Color.White, ColorDelSector(form, 0));

                Buscar<TextBox>(form, "pass").Text = "FF FF FF FF FF FF";
                // Eleven hex digits; key B is checked by the same rule and its message is
                // prefixed.
                Buscar<TextBox>(form, "txtKeyB").Text = "FF FF FF FF FF F";
                Assert.Equal("KEY B: " + ClaveMalFormada, Pulsar(form, "btnChangePassword"));
            }
        }
    }
}

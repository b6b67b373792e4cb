/*
 * Edits the data blocks and sector keys of a MIFARE Classic 1K card through a Mifare1KReader. A
 * full read walks all 16 sectors into the mifare1KData control, which keeps each sector's bytes,
 * state and remembered key. The sector and block selectors pull one sector back into
 * datosTemporales, and MostrarDatosSector spreads it over the block views and the text or hex
 * dump. Each card operation follows the same order: get the general key, Open, ReadInfo, act, then
 * Close and restore the cursor. After a write, the bytes sent are stored back in mifare1KData and
 * redisplayed through mifare1KData_RequestShowData, without reading the card again.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CardLibrary.GenericReaders;
using CardLibrary;
using IxreTix.cardData;
using IxreTix.code;

namespace IxreTix
{
    public partial class Mifare1KEditor : Form
    {
        /// <summary>
        /// Reader used by the card operations; each handler that opens it closes it again before
        /// returning.
        /// </summary>
        private Mifare1KReader lector;
        /// <summary>
        /// Card identity from the latest ReadInfo; each read or write fetches it again and passes
        /// it to the reader calls.
        /// </summary>
        private CardInfo infoTarjeta;
        private Mifare1KReader.ReaderInterface readerInterface;
        /// <summary>
        /// Bytes of the selected sector as kept by mifare1KData. MostrarDatosSector needs at least
        /// 32 bytes for sector 0 (blocks 1 and 2) and 48 for other sectors (blocks 0 to 2). When it
        /// is null, the views are only cleared.
        /// </summary>
        private byte[] datosTemporales;
        /// <summary>
        /// State returned with datosTemporales; Erroneo paints the dump red and disables the three
        /// write buttons.
        /// </summary>
        private dataSector.EstadoSector estadoDatos;

        /// <summary>
        /// The reader is built before InitializeComponent, so it already exists when Load reads its
        /// ReaderName.
        /// </summary>
        public Mifare1KEditor(string language, Mifare1KReader.ReaderInterface readerInterface)
        {
            this.readerInterface = readerInterface;
            this.lector = new Mifare1KReader(readerInterface);
            InitializeComponent();
        }

        /// <summary>
        /// Same as the first constructor, plus a reader name that Mifare1KEditor_Load adds to the
        /// window title.
        /// </summary>
        public Mifare1KEditor(string language, Mifare1KReader.ReaderInterface readerInterface, string readerName)
        {
            this.readerInterface = readerInterface;
            this.lector = new Mifare1KReader(readerInterface);
            this.lector.ReaderName = readerName;
            InitializeComponent();
        }

        /// <summary>
        /// Reads the whole card. It resets both selectors and gets the general key from
        /// mifare1KData, then reads all 16 sectors with that key. Each result is stored in
        /// mifare1KData, marked as read or failed.
        /// </summary>
        void leerTarjeta()
        {
            this.Cursor = Cursors.WaitCursor;
            // Resetting the selectors may fire their ValueChanged handlers, which redisplay the
            // old data until the read finishes.
            selectorSector.Value = selectorSector.Minimum;
            selectorBloque.Value = selectorBloque.Minimum;
            datosTemporales = null;
            byte[] keyA;
            try
            {
                // An invalid general key throws here, before the reader is opened, so only the
                // message is shown.
                keyA = mifare1KData.ReadPassword;
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show(ex.Message);
                return;
            }


            if (lector == null)
                return;

            if (lector.Open())
            {
                try
                {
                    this.infoTarjeta = lector.ReadInfo();
                    if (infoTarjeta != null)
                    {
                        mifare1KData.SetInfo(infoTarjeta);
                        // Lets the form paint the card info before the loop of 16 sector reads
                        // holds the UI thread.
                        Application.DoEvents();

                        if (this.infoTarjeta != null)
                        {
                            // Sectors 0 to 15 are the 16 sectors of a 1K card. A failing sector
                            // does not stop the loop, because leerSector catches its own errors.
                            for (byte i = 0; i < 16; i++)
                            {
                                leerSector(this.infoTarjeta, i, keyA);
                            }
                            // The selected sector is shown again from what was just read.
                            selectorSector_ValueChanged(this, EventArgs.Empty);
                        }
                        else
                            MessageBox.Show(localization.strings.TarjetaNoEncontrada);
                    }
                    else
                        MessageBox.Show(localization.strings.TarjetaNoEncontrada);
                }
                catch (Exception ex)
                {
                    // Exceptions whose message contains this text get the localized
                    // device-not-found message; any other exception shows its own message.
                    if (ex.Message.Contains("No se pudo comunicar con el dispositivo"))
                        MessageBox.Show(localization.strings.DeviceNotFound);
                    else
                        MessageBox.Show(ex.Message);
                }
            }
            // Close runs whether or not Open succeeded.
            lector.Close();
            this.Cursor = Cursors.Default;
        }


        /// <summary>
        /// Fills the mifare1KData entry for one sector and does not throw to its caller, so one bad
        /// sector cannot abort a full read.
        /// </summary>
        void leerSector(CardInfo info, byte sector, byte[] key)
        {
            // The general read key is tried first. If that read throws, the key remembered for
            // this sector is tried, and with no such key, or when it fails too, the sector is
            // marked failed. A null result is also stored as failed.
            try
            {
                byte[] r = lector.ReadSector(infoTarjeta, sector, key);

                if (r != null)
                    mifare1KData.SetData(dataSector.EstadoSector.Leido, sector, r);
                else
                    mifare1KData.SetData(dataSector.EstadoSector.Erroneo, sector, null);
            }
            catch
            {
                // Keys remembered per sector let a sector whose key differs from the general key
                // still be read.
                byte[] key_of_the_sector = mifare1KData.GetSectorPassword(sector);
                if (key_of_the_sector != null)
                {
                    try
                    {
                        byte[] r = lector.ReadSector(infoTarjeta, sector, key_of_the_sector);

                        if (r != null)
                            mifare1KData.SetData(dataSector.EstadoSector.Leido, sector, r);
                        else
                            mifare1KData.SetData(dataSector.EstadoSector.Erroneo, sector, null);
                    }
                    catch
                    {
                        mifare1KData.SetData(dataSector.EstadoSector.Erroneo, sector, null);
                    }
                }
                else
                {
                    mifare1KData.SetData(dataSector.EstadoSector.Erroneo, sector, null);
                }
            }

        }

        private void button1_Click(object sender, EventArgs e)
        {
            leerTarjeta();
        }


        /// <summary>
        /// Writes the block-tab buffer to the selected block of the selected sector, using the
        /// sector's remembered key when there is one and the general key otherwise. The block
        /// selector never goes above 2, so the sector trailer cannot be written from here.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            byte[] claveGeneral;

            try
            {
                claveGeneral = mifare1KData.ReadPassword;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }


            this.Cursor = Cursors.WaitCursor;
            if (lector.Open())
            {
                try
                {
                    // Card info is read again before each write rather than reused from the last
                    // full read.
                    this.infoTarjeta = lector.ReadInfo();
                    Application.DoEvents();
                    if (this.infoTarjeta != null)
                    {
                        byte[] datosBloque = bloqueIndividualEscribir.Datos;
                        byte[] key_of_the_sector = mifare1KData.GetSectorPassword((int)selectorSector.Value);

                        if (key_of_the_sector != null)
                            lector.WriteBlock(infoTarjeta, (byte)selectorSector.Value, (byte)selectorBloque.Value, key_of_the_sector, datosBloque);
                        else
                            lector.WriteBlock(infoTarjeta, (byte)selectorSector.Value, (byte)selectorBloque.Value, claveGeneral, datosBloque);

                        // Block n goes into view sectorBloque(n+1), the same mapping
                        // MostrarDatosSector uses, so the sector tab reflects the written block.
                        if (selectorBloque.Value == 0)
                            sectorBloque1.Datos = datosBloque;
                        if (selectorBloque.Value == 1)
                            sectorBloque2.Datos = datosBloque;
                        if (selectorBloque.Value == 2)
                            sectorBloque3.Datos = datosBloque;

                        // The stored sector buffer is rebuilt from the sector-tab views. Sector 0
                        // leaves out block 0 and gives 2 × 16 = 32 bytes; other sectors give 3 ×
                        // 16 = 48 bytes.
                        if (selectorSector.Value == 0)
                        {
                            datosBloque = new byte[32];
                            Array.Copy(sectorBloque2.Datos, 0, datosBloque, 0, 16);
                            Array.Copy(sectorBloque3.Datos, 0, datosBloque, 16, 16);
                        }
                        else
                        {
                            datosBloque = new byte[48];
                            Array.Copy(sectorBloque1.Datos, 0, datosBloque, 0, 16);
                            Array.Copy(sectorBloque2.Datos, 0, datosBloque, 16, 16);
                            Array.Copy(sectorBloque3.Datos, 0, datosBloque, 32, 16);
                        }

                        // The sector is stored as read using the bytes just written, without
                        // reading the card back.
                        mifare1KData.SetData(dataSector.EstadoSector.Leido, (int)selectorSector.Value, datosBloque);
                        RequestedShowDataEvent e2 = new RequestedShowDataEvent((byte)selectorSector.Value, (byte)selectorBloque.Value);
                        // Selects the same sector and block and switches to the block tab, which
                        // refreshes every view from the stored buffer.
                        mifare1KData_RequestShowData(this, e2);
                        MessageBox.Show(localization.strings.DatosEscritos);
                        
                    }
                    else
                    {
                        MessageBox.Show(localization.strings.TarjetaNoEncontrada);
                        this.Cursor = Cursors.Default;
                        lector.Close();
                        return;
                    }
                }
                
                catch (Exception ex)
                {
                    if (ex.Message.Contains("No se pudo comunicar con el dispositivo"))
                        MessageBox.Show(localization.strings.DeviceNotFound);
                    else
                        MessageBox.Show(ex.Message);
                }
            }
            this.Cursor = Cursors.Default;
            lector.Close();
        }

        /// <summary>
        /// Moves the selectors to the requested sector, and optionally block, and refreshes the
        /// display. A Bloque of -1 selects the sector tab instead of a single block.
        /// </summary>
        private void mifare1KData_RequestShowData(object sender, RequestedShowDataEvent e)
        {
            int anterior = (int)selectorSector.Value;
            // The sector is set first so that selectorSector_ValueChanged sets the block
            // selector's minimum before the block value is set. For sector 0, Bloque must
            // therefore be 1 or 2.
            selectorSector.Value = e.Sector;
            // NumericUpDown raises ValueChanged only on a real change, so an unchanged sector is
            // refreshed by calling the handler directly.
            if (anterior == e.Sector)
                selectorSector_ValueChanged(this, EventArgs.Empty);

            if (e.Bloque != -1)
            {
                anterior = (int)selectorBloque.Value;
                selectorBloque.Value = e.Bloque;
                tabEscribir.SelectedTab = tabBloque;
                // The same applies to an unchanged block; a changed block has already been redrawn
                // through selectorBloque_ValueChanged.
                if (e.Bloque == anterior)
                {
                    selectorSector_ValueChanged(this, EventArgs.Empty);
                    return;
                }
            }
            else
            {
                tabEscribir.SelectedTab = tabSector;
                // Returns the block selector to its lowest block: 1 for sector 0, otherwise 0.
                selectorBloque.Value = selectorBloque.Minimum;
            }
        }

        /// <summary>
        /// Loads the selected sector from mifare1KData into datosTemporales and estadoDatos,
        /// colours the dump by state, then redraws.
        /// </summary>
        private void selectorSector_ValueChanged(object sender, EventArgs e)
        {
            // Block 0 of sector 0 is kept out of the block selector, matching the 32-byte buffer
            // kept for that sector. Raising the minimum to 1 also moves a value of 0 up to 1.
            if (selectorSector.Value == 0)
                selectorBloque.Minimum = 1;
            else
                selectorBloque.Minimum = 0;

            datosTemporales = mifare1KData.GetData((int)selectorSector.Value, out estadoDatos);
            if (estadoDatos == dataSector.EstadoSector.Erroneo)
            {
                sectorData.BackColor = Color.Red;
                sectorData.ForeColor = Color.White;
            }
            else
            {
                sectorData.BackColor = SystemColors.Window;
                sectorData.ForeColor = SystemColors.ControlText;
            }
            MostrarDatosSector();
        }

        /// <summary>
        /// Redraws every view from datosTemporales. Button states and clearing come first, so a
        /// null buffer leaves empty views, with the buttons set by estadoDatos.
        /// </summary>
        private void MostrarDatosSector()
        {
            btnEscribirSector.Enabled = estadoDatos != dataSector.EstadoSector.Erroneo;
            btnEscribirBloque.Enabled = estadoDatos != dataSector.EstadoSector.Erroneo;
            btnChangePassword.Enabled = estadoDatos != dataSector.EstadoSector.Erroneo;
            sectorData.Clear();
            sectorBloque1.Datos = null;
            sectorBloque2.Datos = null;
            sectorBloque3.Datos = null;
            bloqueIndividualLeer.Datos = null;
            bloqueIndividualEscribir.Datos = null;
            // Sector 0 has no block-0 view, so its first 16 bytes go to the second view.
            panelBloque1.Visible = selectorSector.Value != 0;

            if (datosTemporales == null)
                return;

            byte[] bloque = new byte[16];
            Array.Copy(datosTemporales, 0, bloque, 0, 16);
            // The read-only block view gets whichever 16 bytes match selectorBloque. For example,
            // sector 0 with block 1 takes bytes 0 to 15, and sector 5 with block 1 takes bytes 16
            // to 31.
            if ((selectorBloque.Value == 0 && selectorSector.Value != 0) || (selectorBloque.Value == 1 && selectorSector.Value == 0))
                bloqueIndividualLeer.Datos = (byte[])bloque.Clone();
            if (selectorSector.Value != 0)
                sectorBloque1.Datos = bloque;
            else
                sectorBloque2.Datos = bloque;

            bloque = new byte[16];
            Array.Copy(datosTemporales, 16, bloque, 0, 16);
            if (selectorSector.Value != 0)
                sectorBloque2.Datos = bloque;
            else
                sectorBloque3.Datos = bloque;
            if ((selectorBloque.Value == 1 && selectorSector.Value != 0) || (selectorBloque.Value == 2 && selectorSector.Value == 0))
                bloqueIndividualLeer.Datos = (byte[])bloque.Clone();

            // Only non-zero sectors have a third block, at offset 32.
            if (selectorSector.Value != 0)
            {
                bloque = new byte[16];
                Array.Copy(datosTemporales, 32, bloque, 0, 16);
                sectorBloque3.Datos = bloque;
                if (selectorBloque.Value == 2)
                    bloqueIndividualLeer.Datos = (byte[])bloque.Clone();
            }

            // Hex mode shows each byte as two uppercase digits and a space, with a line break
            // after every 16 bytes, so 48 bytes make three lines.
            if (radioHex.Checked)
            {
                for (int i = 0; i < datosTemporales.Length; i++)
                {
                    string hex = string.Format("{0:X02} ", datosTemporales[i]);
                    sectorData.AppendText(hex);
                    if ((i + 1) % 16 == 0)
                        sectorData.AppendText(Environment.NewLine);
                }
                return;
            }

            // Text mode shows ASCII in 16-byte lines, with NUL bytes as spaces. The length is
            // clipped for a last partial line: 40 bytes would give lines of 16, 16 and 8.
            int inicio = 0;
            int longitud = 16;
            while (inicio < datosTemporales.Length && longitud != 0)
            {
                if (inicio + longitud >= datosTemporales.Length)
                    longitud = datosTemporales.Length - inicio;
                string texto = Encoding.ASCII.GetString(datosTemporales, inicio, longitud);
                sectorData.AppendText(texto.Replace("\0", " "));
                inicio += longitud;
                // No line break is added after the last line.
                if (inicio < datosTemporales.Length)
                    sectorData.AppendText(Environment.NewLine);
            }
        }

        /// <summary>
        /// Fires for both radio buttons, since unchecking radioTexto is also a change, and redraws
        /// in the other format.
        /// </summary>
        private void radioTexto_CheckedChanged(object sender, EventArgs e)
        {
            MostrarDatosSector();
        }

        private void selectorBloque_ValueChanged(object sender, EventArgs e)
        {
            MostrarDatosSector();
        }

        /// <summary>
        /// Writes the sector-tab views back as one sector: blocks 1 and 2 for sector 0, or blocks 0
        /// to 2 for other sectors. It uses the sector's remembered key if there is one, otherwise
        /// the general key.
        /// </summary>
        private void btnEscribirSector_Click(object sender, EventArgs e)
        {
            byte[] claveGeneral;

            try
            {
                claveGeneral = mifare1KData.ReadPassword;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            if (lector.Open())
            {
                try
                {
                    this.infoTarjeta = lector.ReadInfo();
                    Application.DoEvents();
                    if (this.infoTarjeta != null)
                    {
                        byte[] datosSector;
                        if (selectorSector.Value == 0)
                        {
                            datosSector = new byte[32];
                            Array.Copy(sectorBloque2.Datos, 0, datosSector, 0, 16);
                            Array.Copy(sectorBloque3.Datos, 0, datosSector, 16, 16);
                        }
                        else
                        {
                            datosSector = new byte[48];
                            Array.Copy(sectorBloque1.Datos, 0, datosSector, 0, 16);
                            Array.Copy(sectorBloque2.Datos, 0, datosSector, 16, 16);
                            Array.Copy(sectorBloque3.Datos, 0, datosSector, 32, 16);
                        }

                        byte[] key_of_the_sector = mifare1KData.GetSectorPassword((int)selectorSector.Value);
                        if (key_of_the_sector != null)
                            lector.WriteSector(infoTarjeta, (byte)selectorSector.Value, key_of_the_sector, datosSector);
                        else
                            lector.WriteSector(infoTarjeta, (byte)selectorSector.Value, claveGeneral, datosSector);

                        // Stores the written bytes as read and shows the sector tab, since -1 asks
                        // for no single block.
                        mifare1KData.SetData(dataSector.EstadoSector.Leido, (int)selectorSector.Value, datosSector);
                        mifare1KData_RequestShowData(this, new RequestedShowDataEvent((byte)selectorSector.Value, -1));
                        MessageBox.Show(localization.strings.DatosEscritos);
                    }
                    else
                    {
                        MessageBox.Show(localization.strings.TarjetaNoEncontrada);
                        lector.Close();
                        this.Cursor = Cursors.Default;
                        return;
                    }
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("No se pudo comunicar con el dispositivo"))
                        MessageBox.Show(localization.strings.DeviceNotFound);
                    else
                        MessageBox.Show(ex.Message);
                }
            }
            lector.Close();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Writes a new sector trailer, block 3, built from the two key boxes. Key A goes in bytes
        /// 0 to 5 and Key B in bytes 10 to 15; the four bytes 6 to 9 are kept from the card.
        /// </summary>
        private void btnCambiarPassword_Click(object sender, EventArgs e)
        {
            byte[] claveGeneral;
            byte[] bloqueClaves = new byte[16];
            byte[] datosSector;

            try
            {
                claveGeneral = mifare1KData.ReadPassword;
                // Either key property throws on bad input, so a wrong key box stops the change
                // here, before the reader opens.
                Array.Copy(getKeyA, 0, bloqueClaves, 0, 6);
                Array.Copy(getKeyB, 0, bloqueClaves, 10, 6);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            if (lector == null)
                return;

            if (lector.Open())
            {
                try
                {
                    this.infoTarjeta = lector.ReadInfo();
                    if (this.infoTarjeta != null)
                    {
                        byte[] key_of_the_sector = mifare1KData.GetSectorPassword(Convert.ToInt32(selectorSector.Value));
                        if (key_of_the_sector != null)
                        {
                            datosSector = lector.ReadSectorComplete(infoTarjeta, (byte)selectorSector.Value, key_of_the_sector);
                            // Offset 54 is 3 × 16 + 6, which is bytes 6 to 9 of block 3 if
                            // ReadSectorComplete returns the four blocks in order. Copying them
                            // keeps the trailer's access-condition bytes as they were.
                            Array.Copy(datosSector, 54, bloqueClaves, 6, 4);
                            // Authenticates with the current key and overwrites the trailer with
                            // the new keys.
                            lector.WriteBlock(infoTarjeta, (byte)selectorSector.Value, 3, key_of_the_sector, bloqueClaves);
                        }
                        else
                        {
                            datosSector = lector.ReadSectorComplete(infoTarjeta, (byte)selectorSector.Value, claveGeneral);
                            Array.Copy(datosSector, 54, bloqueClaves, 6, 4);
                            lector.WriteBlock(infoTarjeta, (byte)selectorSector.Value, 3, claveGeneral, bloqueClaves);
                        }

                        // Picks the lowest block the selector allows for this sector: 1 for sector
                        // 0, otherwise 0.
                        byte bloque = 0;
                        if (selectorSector.Value == 0)
                            bloque = 1;
                        mifare1KData_RequestShowData(this, new RequestedShowDataEvent((byte)selectorSector.Value, bloque));
                        MessageBox.Show(localization.strings.DatosEscritos);
                    }
                    else
                    {
                        MessageBox.Show(localization.strings.TarjetaNoEncontrada);
                        this.Cursor = Cursors.Arrow;
                        lector.Close();
                        return;
                    }
                    // After a successful change, both key boxes are reset to all-FF bytes. After
                    // an exception they keep their values, because the catch skips these lines.
                    txtKeyA.Text = "FF FF FF FF FF FF";
                    txtKeyB.Text = "FF FF FF FF FF FF";
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("No se pudo comunicar con el dispositivo"))
                        MessageBox.Show(localization.strings.DeviceNotFound);
                    else
                        MessageBox.Show(ex.Message);
                }
            }
            this.Cursor = Cursors.Arrow;
            lector.Close();
        }

        /// <summary>
        /// Parses txtKeyA into 6 bytes. Spaces are removed, exactly 12 hex digits must remain, and
        /// each pair becomes one byte; "A0 A1 A2 A3 A4 A5" gives 0xA0 to 0xA5. A wrong length
        /// throws with a localized message, and a non-hex pair makes Convert.ToByte throw.
        /// </summary>
        public byte[] getKeyA
        {
            get
            {
                byte[] contraseña = new byte[6];
                string temp = txtKeyA.Text.Replace(" ", string.Empty);
                if (temp.Length != 12)
                    throw new Exception("KEY A: " + localization.strings.longitudPasswordErronea);
                for (int i = 0; i < temp.Length; i += 2)
                {
                    contraseña[i / 2] = Convert.ToByte(temp.Substring(i, 2), 16);
                }
                return contraseña;
            }
        }

        /// <summary>
        /// Same parsing as getKeyA, applied to txtKeyB, with a "KEY B: " prefix on the length
        /// error.
        /// </summary>
        public byte[] getKeyB
        {
            get
            {
                byte[] contraseña = new byte[6];
                string temp = txtKeyB.Text.Replace(" ", string.Empty);
                if (temp.Length != 12)
                    throw new Exception("KEY B: " + localization.strings.longitudPasswordErronea);
                for (int i = 0; i < temp.Length; i += 2)
                {
                    contraseña[i / 2] = Convert.ToByte(temp.Substring(i, 2), 16);
                }
                return contraseña;
            }
        }

        /// <summary>
        /// Adds the reader name to the title in brackets when one was given, for example " [Reader
        /// 1]".
        /// </summary>
        private void Mifare1KEditor_Load(object sender, EventArgs e)
        {
            if (lector.ReaderName != null && lector.ReaderName != "")
                this.Text += " [" + lector.ReaderName + "]";
        }
    }
}

/*
 * A WinForms control that shows sixteen card sectors, indexed 0 to 15, each twice: as a dataSector
 * on the first tab and as a dataPreview on the second. SetData keeps a sector's bytes in datos and
 * pushes its state and bytes to both matching controls, which are found by name. GetData reads
 * back the stored bytes together with the dataSector's state. Clicks from all thirty-two controls
 * go out through RequestShowData. ReadPassword turns the hex box text into six bytes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxreTix.localization;
using IxreTix.code;

namespace IxreTix.cardData
{
    internal class Mifare1K : UserControl
    {
        /// <summary>
        /// Holds one byte array per sector, indexed 0 to 15; a slot stays null until SetData fills
        /// it.
        /// </summary>
        private byte[][] datos;

        private IContainer components;
        private Label label1;
        private MaskedHexBox pass;
        private Panel panel1;
        private Panel panel2;
        private dataSector dataSector1;
        private Panel panel4;
        private dataSector dataSector16;
        private dataSector dataSector15;
        private dataSector dataSector14;
        private dataSector dataSector13;
        private dataSector dataSector12;
        private dataSector dataSector11;
        private dataSector dataSector10;
        private dataSector dataSector9;
        private dataSector dataSector8;
        private dataSector dataSector7;
        private dataSector dataSector6;
        private dataSector dataSector5;
        private dataSector dataSector4;
        private dataSector dataSector3;
        private dataSector dataSector2;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private dataPreview dataPreview1;
        private dataPreview dataPreview6;
        private dataPreview dataPreview5;
        private dataPreview dataPreview4;
        private dataPreview dataPreview3;
        private dataPreview dataPreview2;
        private dataPreview dataPreview10;
        private dataPreview dataPreview9;
        private dataPreview dataPreview8;
        private dataPreview dataPreview7;
        private dataPreview dataPreview11;
        private dataPreview dataPreview16;
        private dataPreview dataPreview15;
        private dataPreview dataPreview14;
        private dataPreview dataPreview13;
        private dataPreview dataPreview12;
        private IxreTix.controls.CardInfo cardInfo1;
        private Panel panel3;
        private Label label2;
        private Panel panel5;
        private GroupBox groupBox1;
        private Panel panel8;
        private Label label5;
        private Panel panel7;
        private Label label4;
        private Panel panel6;
        private Label label3;
        private TableLayoutPanel tableLayoutPanel1;

        //Eventos
        public event EventHandler<RequestedShowDataEvent> RequestShowData;
        public Mifare1K()
        {
            InitializeComponent();
            // Only the outer array of 16 slots is created here; the inner arrays stay null.
            datos = new byte[16][];
        }

        public void SetInfo(CardLibrary.CardInfo info)
        {
            this.cardInfo1.SetInfo(info);
        }

        public void SetData(dataSector.EstadoSector estado, int sector, byte[] data)
        {
            try
            {
                // The bytes are stored before the control lookup, so they stay in datos even if a
                // later step throws.
                datos[sector] = data;

                // Control names are one-based, so sector 0 maps to "dataSector1"; the recursive
                // search is needed because the controls sit inside nested panels and tabs.
                Control[] c = this.Controls.Find("dataSector" + (sector + 1).ToString(), true);
                dataSector ds = (dataSector)c[0];
                ds.Estado = estado;
                ds.Datos = data;

                c = this.Controls.Find("dataPreview" + (sector + 1).ToString(), true);
                dataPreview dp = (dataPreview)c[0];
                dp.Estado = estado;
                dp.Data = data;
            }
            catch (Exception)
            {
                // Any exception, such as a sector outside 0 to 15 or a missing control, ends the
                // call silently, and steps already done stay applied.
                return;
            }
        }
        /// <summary>
        /// No exception is caught here, so a sector outside 0 to 15 throws from the datos index.
        /// </summary>
        public byte[] GetData(int sector, out dataSector.EstadoSector estado)
        {
            byte[] d = datos[sector];
            Control[] c = this.Controls.Find("dataSector" + (sector + 1).ToString(), true);
            dataSector ds = (dataSector)c[0];
            estado = ds.Estado;
            return d;
        }
        /// <summary>
        /// Returns the key held by the sector's own control, not the value of the pass box.
        /// </summary>
        public byte[] GetSectorPassword(int sector)
        {
            Control[] c = this.Controls.Find("dataSector" + (sector + 1).ToString(), true);
            dataSector ds = (dataSector)c[0];
            return ds.Password;
        }
        public byte[] ReadPassword
        {
            get
            {
                // The text must hold exactly 12 hex digits once spaces are removed; "01 23 45 67
                // 89 AB" gives bytes 0x01, 0x23, 0x45, 0x67, 0x89 and 0xAB. Non-hex digits make
                // Convert.ToByte throw.
                byte[] b = new byte[6];
                string s = pass.Text.Replace(" ", string.Empty);
                if (s.Length != 12)
                {
                    throw new Exception(strings.longitudPasswordErronea);
                }
                for (int i = 0; i < s.Length; i += 2)
                {
                    b[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
                }
                return b;
            }
        }

        private void dataSector1_Clicked_1(object sender, RequestedShowDataEvent e)
        {
            // All sector and preview controls share this handler; it re-raises their event args
            // unchanged, with this control as sender, and does nothing when there are no
            // subscribers.
            if (RequestShowData != null)
            {
                RequestShowData(this, e);
            }

        }

        #region Protected and Private Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components can be null when nothing registered with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Text and layout come from the resource file. Each dataSectorN gets NumeroSector N−1 and
        /// each dataPreviewN gets Sector N−1, matching the names SetData searches for. dataPreview1
        /// gets Bloques 2, while the other previews get 3.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Mifare1K));
            this.label1 = new Label();
            this.panel1 = new Panel();
            this.pass = new MaskedHexBox();
            this.panel2 = new Panel();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.panel4 = new Panel();
            this.groupBox1 = new GroupBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel8 = new Panel();
            this.label5 = new Label();
            this.panel7 = new Panel();
            this.label4 = new Label();
            this.panel6 = new Panel();
            this.label3 = new Label();
            this.dataSector16 = new dataSector();
            this.dataSector15 = new dataSector();
            this.dataSector14 = new dataSector();
            this.dataSector13 = new dataSector();
            this.dataSector12 = new dataSector();
            this.dataSector11 = new dataSector();
            this.dataSector10 = new dataSector();
            this.dataSector9 = new dataSector();
            this.dataSector8 = new dataSector();
            this.dataSector7 = new dataSector();
            this.dataSector6 = new dataSector();
            this.dataSector5 = new dataSector();
            this.dataSector4 = new dataSector();
            this.dataSector3 = new dataSector();
            this.dataSector2 = new dataSector();
            this.dataSector1 = new dataSector();
            this.panel3 = new Panel();
            this.label2 = new Label();
            this.panel5 = new Panel();
            this.cardInfo1 = new IxreTix.controls.CardInfo();
            this.tabPage2 = new TabPage();
            this.dataPreview16 = new dataPreview();
            this.dataPreview15 = new dataPreview();
            this.dataPreview14 = new dataPreview();
            this.dataPreview13 = new dataPreview();
            this.dataPreview12 = new dataPreview();
            this.dataPreview11 = new dataPreview();
            this.dataPreview10 = new dataPreview();
            this.dataPreview9 = new dataPreview();
            this.dataPreview8 = new dataPreview();
            this.dataPreview7 = new dataPreview();
            this.dataPreview6 = new dataPreview();
            this.dataPreview5 = new dataPreview();
            this.dataPreview4 = new dataPreview();
            this.dataPreview3 = new dataPreview();
            this.dataPreview2 = new dataPreview();
            this.dataPreview1 = new dataPreview();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.pass);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // pass
            // 
            this.pass.AccessibleDescription = null;
            this.pass.AccessibleName = null;
            resources.ApplyResources(this.pass, "pass");
            this.pass.BackgroundImage = null;
            this.pass.Font = null;
            this.pass.Name = "pass";
            // 
            // panel2
            // 
            this.panel2.AccessibleDescription = null;
            this.panel2.AccessibleName = null;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackgroundImage = null;
            this.panel2.Controls.Add(this.tabControl1);
            this.panel2.Font = null;
            this.panel2.Name = "panel2";
            // 
            // tabControl1
            // 
            this.tabControl1.AccessibleDescription = null;
            this.tabControl1.AccessibleName = null;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.BackgroundImage = null;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Font = null;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.AccessibleDescription = null;
            this.tabPage1.AccessibleName = null;
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.BackgroundImage = null;
            this.tabPage1.Controls.Add(this.panel4);
            this.tabPage1.Controls.Add(this.panel3);
            this.tabPage1.Controls.Add(this.panel5);
            this.tabPage1.Controls.Add(this.panel1);
            this.tabPage1.Controls.Add(this.cardInfo1);
            this.tabPage1.Font = null;
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.AccessibleDescription = null;
            this.panel4.AccessibleName = null;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackgroundImage = null;
            this.panel4.Controls.Add(this.groupBox1);
            this.panel4.Controls.Add(this.dataSector16);
            this.panel4.Controls.Add(this.dataSector15);
            this.panel4.Controls.Add(this.dataSector14);
            this.panel4.Controls.Add(this.dataSector13);
            this.panel4.Controls.Add(this.dataSector12);
            this.panel4.Controls.Add(this.dataSector11);
            this.panel4.Controls.Add(this.dataSector10);
            this.panel4.Controls.Add(this.dataSector9);
            this.panel4.Controls.Add(this.dataSector8);
            this.panel4.Controls.Add(this.dataSector7);
            this.panel4.Controls.Add(this.dataSector6);
            this.panel4.Controls.Add(this.dataSector5);
            this.panel4.Controls.Add(this.dataSector4);
            this.panel4.Controls.Add(this.dataSector3);
            this.panel4.Controls.Add(this.dataSector2);
            this.panel4.Controls.Add(this.dataSector1);
            this.panel4.Font = null;
            this.panel4.Name = "panel4";
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AccessibleDescription = null;
            this.tableLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackgroundImage = null;
            this.tableLayoutPanel1.Controls.Add(this.panel8, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel7, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel6, 0, 0);
            this.tableLayoutPanel1.Font = null;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel8
            // 
            this.panel8.AccessibleDescription = null;
            this.panel8.AccessibleName = null;
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.BackColor = Color.Red;
            this.panel8.BackgroundImage = null;
            this.panel8.BorderStyle = BorderStyle.FixedSingle;
            this.panel8.Controls.Add(this.label5);
            this.panel8.Font = null;
            this.panel8.ForeColor = Color.White;
            this.panel8.Name = "panel8";
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // panel7
            // 
            this.panel7.AccessibleDescription = null;
            this.panel7.AccessibleName = null;
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.BackColor = Color.DarkGreen;
            this.panel7.BackgroundImage = null;
            this.panel7.BorderStyle = BorderStyle.FixedSingle;
            this.panel7.Controls.Add(this.label4);
            this.panel7.Font = null;
            this.panel7.ForeColor = Color.White;
            this.panel7.Name = "panel7";
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // panel6
            // 
            this.panel6.AccessibleDescription = null;
            this.panel6.AccessibleName = null;
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.BackColor = Color.White;
            this.panel6.BackgroundImage = null;
            this.panel6.BorderStyle = BorderStyle.FixedSingle;
            this.panel6.Controls.Add(this.label3);
            this.panel6.Font = null;
            this.panel6.Name = "panel6";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // dataSector16
            // 
            this.dataSector16.AccessibleDescription = null;
            this.dataSector16.AccessibleName = null;
            resources.ApplyResources(this.dataSector16, "dataSector16");
            this.dataSector16.BackgroundImage = null;
            this.dataSector16.Estado = dataSector.EstadoSector.Vacio;
            this.dataSector16.Font = null;
            this.dataSector16.Name = "dataSector16";
            this.dataSector16.NumeroSector = 15;
            this.dataSector16.Clicked += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataSector15
            // 
            this.dataSector15.AccessibleDescription = null;
            this.dataSector15.AccessibleName = null;
            resources.ApplyResources(this.dataSector15, "dataSector15");
            this.dataSector15.BackgroundImage = null;
            this.dataSector15.Estado = dataSector.EstadoSector.Vacio;
            this.dataSector15.Font = null;
            this.dataSector15.Name = "dataSector15";
            this.dataSector15.NumeroSector = 14;
            this.dataSector15.Clicked += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataSector14
            // 
            this.dataSector14.AccessibleDescription = null;
            this.dataSector14.AccessibleName = null;
            resources.ApplyResources(this.dataSector14, "dataSector14");
            this.dataSector14.BackgroundImage = null;
            this.dataSector14.Estado = dataSector.EstadoSector.Vacio;
            this.dataSector14.Font = null;
            this.dataSector14.Name = "dataSector14";
            this.dataSector14.NumeroSector = 13;
            this.dataSector14.Clicked += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataSector13
            // 
            this.dataSector13.AccessibleDescription = null;
            this.dataSector13.AccessibleName = null;
            resources.ApplyResources(this.dataSector13, "dataSector13");
            this.dataSector13.BackgroundImage = null;
            this.dataSector13.Estado = dataSector.EstadoSector.Vacio;
            this.dataSector13.Font = null;
            this.dataSector13.Name = "dataSector13";
            this.dataSector13.NumeroSector = 12;
            this.dataSector13.Clicked += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataSector12
            // 
            this.dataSector12.AccessibleDescription = null;
            this.dataSector12.AccessibleName = null;
            resources.ApplyResources(this.dataSector12, "dataSector12");
            this.dataSector12.BackgroundImage = null;
            this.dataSector12.Estado = dataSector.EstadoSector.Vacio;
            this.dataSector12.Font = null;
            this.dataSector12.Name = "dataSector12";
            this.dataSector12.NumeroSector = 11;
            this.dataSector12.Clicked += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataSector11
            // 
            this.dataSector11.AccessibleDescription = null;
            this.dataSector11.AccessibleName = null;
            resources.ApplyResources(this.dataSector11, "dataSector11");
            this.dataSector11.BackgroundImage = null;
            this.dataSector11.Estado = dataSector.EstadoSector.Vacio;
            this.dataSector11.Font = null;
            this.dataSector11.Name = "dataSector11";
            this.dataSector11.NumeroSector = 10;
            this.dataSector11.Clicked += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataSector10
            // 
            this.dataSector10.AccessibleDescription = null;
            this.dataSector10.AccessibleName = null;
            resources.ApplyResources(this.dataSector10, "dataSector10");
            this.dataSector10.BackgroundImage = null;
            this.dataSector10.Estado = dataSector.EstadoSector.Vacio;
            this.dataSector10.Font = null;
            this.dataSector10.Name = "dataSector10";
            this.dataSector10.NumeroSector = 9;
            this.dataSector10.Clicked += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataSector9
            // 
            this.dataSector9.AccessibleDescription = null;
            this.dataSector9.AccessibleName = null;
            resources.ApplyResources(this.dataSector9, "dataSector9");
            this.dataSector9.BackgroundImage = null;
            this.dataSector9.Estado = dataSector.EstadoSector.Vacio;
            this.dataSector9.Font = null;
            this.dataSector9.Name = "dataSector9";
            this.dataSector9.NumeroSector = 8;
            this.dataSector9.Clicked += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataSector8
            // 
            this.dataSector8.AccessibleDescription = null;
            this.dataSector8.AccessibleName = null;
            resources.ApplyResources(this.dataSector8, "dataSector8");
            this.dataSector8.BackgroundImage = null;
            this.dataSector8.Estado = dataSector.EstadoSector.Vacio;
            this.dataSector8.Font = null;
            this.dataSector8.Name = "dataSector8";
            this.dataSector8.NumeroSector = 7;
            this.dataSector8.Clicked += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataSector7
            // 
            this.dataSector7.AccessibleDescription = null;
            this.dataSector7.AccessibleName = null;
            resources.ApplyResources(this.dataSector7, "dataSector7");
            this.dataSector7.BackgroundImage = null;
            this.dataSector7.Estado = dataSector.EstadoSector.Vacio;
            this.dataSector7.Font = null;
            this.dataSector7.Name = "dataSector7";
            this.dataSector7.NumeroSector = 6;
            this.dataSector7.Clicked += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataSector6
            // 
            this.dataSector6.AccessibleDescription = null;
            this.dataSector6.AccessibleName = null;
            resources.ApplyResources(this.dataSector6, "dataSector6");
            this.dataSector6.BackgroundImage = null;
            this.dataSector6.Estado = dataSector.EstadoSector.Vacio;
            this.dataSector6.Font = null;
            this.dataSector6.Name = "dataSector6";
            this.dataSector6.NumeroSector = 5;
            this.dataSector6.Clicked += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataSector5
            // 
            this.dataSector5.AccessibleDescription = null;
            this.dataSector5.AccessibleName = null;
            resources.ApplyResources(this.dataSector5, "dataSector5");
            this.dataSector5.BackgroundImage = null;
            this.dataSector5.Estado = dataSector.EstadoSector.Vacio;
            this.dataSector5.Font = null;
            this.dataSector5.Name = "dataSector5";
            this.dataSector5.NumeroSector = 4;
            this.dataSector5.Clicked += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataSector4
            // 
            this.dataSector4.AccessibleDescription = null;
            this.dataSector4.AccessibleName = null;
            resources.ApplyResources(this.dataSector4, "dataSector4");
            this.dataSector4.BackgroundImage = null;
            this.dataSector4.Estado = dataSector.EstadoSector.Vacio;
            this.dataSector4.Font = null;
            this.dataSector4.Name = "dataSector4";
            this.dataSector4.NumeroSector = 3;
            this.dataSector4.Clicked += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataSector3
            // 
            this.dataSector3.AccessibleDescription = null;
            this.dataSector3.AccessibleName = null;
            resources.ApplyResources(this.dataSector3, "dataSector3");
            this.dataSector3.BackgroundImage = null;
            this.dataSector3.Estado = dataSector.EstadoSector.Vacio;
            this.dataSector3.Font = null;
            this.dataSector3.Name = "dataSector3";
            this.dataSector3.NumeroSector = 2;
            this.dataSector3.Clicked += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataSector2
            // 
            this.dataSector2.AccessibleDescription = null;
            this.dataSector2.AccessibleName = null;
            resources.ApplyResources(this.dataSector2, "dataSector2");
            this.dataSector2.BackgroundImage = null;
            this.dataSector2.Estado = dataSector.EstadoSector.Vacio;
            this.dataSector2.Font = null;
            this.dataSector2.Name = "dataSector2";
            this.dataSector2.NumeroSector = 1;
            this.dataSector2.Clicked += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataSector1
            // 
            this.dataSector1.AccessibleDescription = null;
            this.dataSector1.AccessibleName = null;
            resources.ApplyResources(this.dataSector1, "dataSector1");
            this.dataSector1.BackgroundImage = null;
            this.dataSector1.Estado = dataSector.EstadoSector.Vacio;
            this.dataSector1.Font = null;
            this.dataSector1.Name = "dataSector1";
            this.dataSector1.NumeroSector = 0;
            this.dataSector1.Clicked += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // panel3
            // 
            this.panel3.AccessibleDescription = null;
            this.panel3.AccessibleName = null;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackgroundImage = null;
            this.panel3.Controls.Add(this.label2);
            this.panel3.Font = null;
            this.panel3.Name = "panel3";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panel5
            // 
            this.panel5.AccessibleDescription = null;
            this.panel5.AccessibleName = null;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.BackColor = Color.Black;
            this.panel5.BackgroundImage = null;
            this.panel5.Font = null;
            this.panel5.Name = "panel5";
            // 
            // cardInfo1
            // 
            this.cardInfo1.AccessibleDescription = null;
            this.cardInfo1.AccessibleName = null;
            resources.ApplyResources(this.cardInfo1, "cardInfo1");
            this.cardInfo1.BackgroundImage = null;
            this.cardInfo1.Font = null;
            this.cardInfo1.Name = "cardInfo1";
            // 
            // tabPage2
            // 
            this.tabPage2.AccessibleDescription = null;
            this.tabPage2.AccessibleName = null;
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.BackColor = SystemColors.Window;
            this.tabPage2.BackgroundImage = null;
            this.tabPage2.Controls.Add(this.dataPreview16);
            this.tabPage2.Controls.Add(this.dataPreview15);
            this.tabPage2.Controls.Add(this.dataPreview14);
            this.tabPage2.Controls.Add(this.dataPreview13);
            this.tabPage2.Controls.Add(this.dataPreview12);
            this.tabPage2.Controls.Add(this.dataPreview11);
            this.tabPage2.Controls.Add(this.dataPreview10);
            this.tabPage2.Controls.Add(this.dataPreview9);
            this.tabPage2.Controls.Add(this.dataPreview8);
            this.tabPage2.Controls.Add(this.dataPreview7);
            this.tabPage2.Controls.Add(this.dataPreview6);
            this.tabPage2.Controls.Add(this.dataPreview5);
            this.tabPage2.Controls.Add(this.dataPreview4);
            this.tabPage2.Controls.Add(this.dataPreview3);
            this.tabPage2.Controls.Add(this.dataPreview2);
            this.tabPage2.Controls.Add(this.dataPreview1);
            this.tabPage2.Font = null;
            this.tabPage2.Name = "tabPage2";
            // 
            // dataPreview16
            // 
            this.dataPreview16.AccessibleDescription = null;
            this.dataPreview16.AccessibleName = null;
            resources.ApplyResources(this.dataPreview16, "dataPreview16");
            this.dataPreview16.BackColor = SystemColors.Window;
            this.dataPreview16.BackgroundImage = null;
            this.dataPreview16.Bloques = 3;
            this.dataPreview16.Estado = dataSector.EstadoSector.Vacio;
            this.dataPreview16.MinimumSize = new Size(2, 20);
            this.dataPreview16.Name = "dataPreview16";
            this.dataPreview16.Sector = 15;
            this.dataPreview16.RequestShowData += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataPreview15
            // 
            this.dataPreview15.AccessibleDescription = null;
            this.dataPreview15.AccessibleName = null;
            resources.ApplyResources(this.dataPreview15, "dataPreview15");
            this.dataPreview15.BackColor = SystemColors.Window;
            this.dataPreview15.BackgroundImage = null;
            this.dataPreview15.Bloques = 3;
            this.dataPreview15.Estado = dataSector.EstadoSector.Vacio;
            this.dataPreview15.MinimumSize = new Size(2, 20);
            this.dataPreview15.Name = "dataPreview15";
            this.dataPreview15.Sector = 14;
            this.dataPreview15.RequestShowData += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataPreview14
            // 
            this.dataPreview14.AccessibleDescription = null;
            this.dataPreview14.AccessibleName = null;
            resources.ApplyResources(this.dataPreview14, "dataPreview14");
            this.dataPreview14.BackColor = SystemColors.Window;
            this.dataPreview14.BackgroundImage = null;
            this.dataPreview14.Bloques = 3;
            this.dataPreview14.Estado = dataSector.EstadoSector.Vacio;
            this.dataPreview14.MinimumSize = new Size(2, 20);
            this.dataPreview14.Name = "dataPreview14";
            this.dataPreview14.Sector = 13;
            this.dataPreview14.RequestShowData += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataPreview13
            // 
            this.dataPreview13.AccessibleDescription = null;
            this.dataPreview13.AccessibleName = null;
            resources.ApplyResources(this.dataPreview13, "dataPreview13");
            this.dataPreview13.BackColor = SystemColors.Window;
            this.dataPreview13.BackgroundImage = null;
            this.dataPreview13.Bloques = 3;
            this.dataPreview13.Estado = dataSector.EstadoSector.Vacio;
            this.dataPreview13.MinimumSize = new Size(2, 20);
            this.dataPreview13.Name = "dataPreview13";
            this.dataPreview13.Sector = 12;
            this.dataPreview13.RequestShowData += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataPreview12
            // 
            this.dataPreview12.AccessibleDescription = null;
            this.dataPreview12.AccessibleName = null;
            resources.ApplyResources(this.dataPreview12, "dataPreview12");
            this.dataPreview12.BackColor = SystemColors.Window;
            this.dataPreview12.BackgroundImage = null;
            this.dataPreview12.Bloques = 3;
            this.dataPreview12.Estado = dataSector.EstadoSector.Vacio;
            this.dataPreview12.MinimumSize = new Size(2, 20);
            this.dataPreview12.Name = "dataPreview12";
            this.dataPreview12.Sector = 11;
            this.dataPreview12.RequestShowData += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataPreview11
            // 
            this.dataPreview11.AccessibleDescription = null;
            this.dataPreview11.AccessibleName = null;
            resources.ApplyResources(this.dataPreview11, "dataPreview11");
            this.dataPreview11.BackColor = SystemColors.Window;
            this.dataPreview11.BackgroundImage = null;
            this.dataPreview11.Bloques = 3;
            this.dataPreview11.Estado = dataSector.EstadoSector.Vacio;
            this.dataPreview11.MinimumSize = new Size(2, 20);
            this.dataPreview11.Name = "dataPreview11";
            this.dataPreview11.Sector = 10;
            this.dataPreview11.RequestShowData += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataPreview10
            // 
            this.dataPreview10.AccessibleDescription = null;
            this.dataPreview10.AccessibleName = null;
            resources.ApplyResources(this.dataPreview10, "dataPreview10");
            this.dataPreview10.BackColor = SystemColors.Window;
            this.dataPreview10.BackgroundImage = null;
            this.dataPreview10.Bloques = 3;
            this.dataPreview10.Estado = dataSector.EstadoSector.Vacio;
            this.dataPreview10.MinimumSize = new Size(2, 20);
            this.dataPreview10.Name = "dataPreview10";
            this.dataPreview10.Sector = 9;
            this.dataPreview10.RequestShowData += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataPreview9
            // 
            this.dataPreview9.AccessibleDescription = null;
            this.dataPreview9.AccessibleName = null;
            resources.ApplyResources(this.dataPreview9, "dataPreview9");
            this.dataPreview9.BackColor = SystemColors.Window;
            this.dataPreview9.BackgroundImage = null;
            this.dataPreview9.Bloques = 3;
            this.dataPreview9.Estado = dataSector.EstadoSector.Vacio;
            this.dataPreview9.MinimumSize = new Size(2, 20);
            this.dataPreview9.Name = "dataPreview9";
            this.dataPreview9.Sector = 8;
            this.dataPreview9.RequestShowData += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataPreview8
            // 
            this.dataPreview8.AccessibleDescription = null;
            this.dataPreview8.AccessibleName = null;
            resources.ApplyResources(this.dataPreview8, "dataPreview8");
            this.dataPreview8.BackColor = SystemColors.Window;
            this.dataPreview8.BackgroundImage = null;
            this.dataPreview8.Bloques = 3;
            this.dataPreview8.Estado = dataSector.EstadoSector.Vacio;
            this.dataPreview8.MinimumSize = new Size(2, 20);
            this.dataPreview8.Name = "dataPreview8";
            this.dataPreview8.Sector = 7;
            this.dataPreview8.RequestShowData += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataPreview7
            // 
            this.dataPreview7.AccessibleDescription = null;
            this.dataPreview7.AccessibleName = null;
            resources.ApplyResources(this.dataPreview7, "dataPreview7");
            this.dataPreview7.BackColor = SystemColors.Window;
            this.dataPreview7.BackgroundImage = null;
            this.dataPreview7.Bloques = 3;
            this.dataPreview7.Estado = dataSector.EstadoSector.Vacio;
            this.dataPreview7.MinimumSize = new Size(2, 20);
            this.dataPreview7.Name = "dataPreview7";
            this.dataPreview7.Sector = 6;
            this.dataPreview7.RequestShowData += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataPreview6
            // 
            this.dataPreview6.AccessibleDescription = null;
            this.dataPreview6.AccessibleName = null;
            resources.ApplyResources(this.dataPreview6, "dataPreview6");
            this.dataPreview6.BackColor = SystemColors.Window;
            this.dataPreview6.BackgroundImage = null;
            this.dataPreview6.Bloques = 3;
            this.dataPreview6.Estado = dataSector.EstadoSector.Vacio;
            this.dataPreview6.MinimumSize = new Size(2, 20);
            this.dataPreview6.Name = "dataPreview6";
            this.dataPreview6.Sector = 5;
            this.dataPreview6.RequestShowData += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataPreview5
            // 
            this.dataPreview5.AccessibleDescription = null;
            this.dataPreview5.AccessibleName = null;
            resources.ApplyResources(this.dataPreview5, "dataPreview5");
            this.dataPreview5.BackColor = SystemColors.Window;
            this.dataPreview5.BackgroundImage = null;
            this.dataPreview5.Bloques = 3;
            this.dataPreview5.Estado = dataSector.EstadoSector.Vacio;
            this.dataPreview5.MinimumSize = new Size(2, 20);
            this.dataPreview5.Name = "dataPreview5";
            this.dataPreview5.Sector = 4;
            this.dataPreview5.RequestShowData += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataPreview4
            // 
            this.dataPreview4.AccessibleDescription = null;
            this.dataPreview4.AccessibleName = null;
            resources.ApplyResources(this.dataPreview4, "dataPreview4");
            this.dataPreview4.BackColor = SystemColors.Window;
            this.dataPreview4.BackgroundImage = null;
            this.dataPreview4.Bloques = 3;
            this.dataPreview4.Estado = dataSector.EstadoSector.Vacio;
            this.dataPreview4.MinimumSize = new Size(2, 20);
            this.dataPreview4.Name = "dataPreview4";
            this.dataPreview4.Sector = 3;
            this.dataPreview4.RequestShowData += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataPreview3
            // 
            this.dataPreview3.AccessibleDescription = null;
            this.dataPreview3.AccessibleName = null;
            resources.ApplyResources(this.dataPreview3, "dataPreview3");
            this.dataPreview3.BackColor = SystemColors.Window;
            this.dataPreview3.BackgroundImage = null;
            this.dataPreview3.Bloques = 3;
            this.dataPreview3.Estado = dataSector.EstadoSector.Vacio;
            this.dataPreview3.MinimumSize = new Size(2, 20);
            this.dataPreview3.Name = "dataPreview3";
            this.dataPreview3.Sector = 2;
            this.dataPreview3.RequestShowData += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataPreview2
            // 
            this.dataPreview2.AccessibleDescription = null;
            this.dataPreview2.AccessibleName = null;
            resources.ApplyResources(this.dataPreview2, "dataPreview2");
            this.dataPreview2.BackColor = SystemColors.Window;
            this.dataPreview2.BackgroundImage = null;
            this.dataPreview2.Bloques = 3;
            this.dataPreview2.Estado = dataSector.EstadoSector.Vacio;
            this.dataPreview2.MinimumSize = new Size(2, 20);
            this.dataPreview2.Name = "dataPreview2";
            this.dataPreview2.Sector = 1;
            this.dataPreview2.RequestShowData += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // dataPreview1
            // 
            this.dataPreview1.AccessibleDescription = null;
            this.dataPreview1.AccessibleName = null;
            resources.ApplyResources(this.dataPreview1, "dataPreview1");
            this.dataPreview1.BackColor = SystemColors.Window;
            this.dataPreview1.BackgroundImage = null;
            this.dataPreview1.Bloques = 2;
            this.dataPreview1.Estado = dataSector.EstadoSector.Vacio;
            this.dataPreview1.MinimumSize = new Size(2, 20);
            this.dataPreview1.Name = "dataPreview1";
            this.dataPreview1.Sector = 0;
            this.dataPreview1.RequestShowData += new EventHandler<RequestedShowDataEvent>(this.dataSector1_Clicked_1);
            // 
            // Mifare1K
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.panel2);
            this.Font = null;
            this.Name = "Mifare1K";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}

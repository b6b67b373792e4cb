namespace IxreTix {
    partial class Mifare1KEditor {
        /// <summary>
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Mifare1KEditor));
            this.button1 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.mifare1KData = new global::IxreTix.cardData.Mifare1K();
            this.selectorSector = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtKeyB = new IxreTix.MaskedHexBox();
            this.btnChangePassword = new System.Windows.Forms.Button();
            this.txtKeyA = new IxreTix.MaskedHexBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.radioTexto = new System.Windows.Forms.RadioButton();
            this.radioHex = new System.Windows.Forms.RadioButton();
            this.sectorData = new System.Windows.Forms.RichTextBox();
            this.tabEscribir = new System.Windows.Forms.TabControl();
            this.tabSector = new System.Windows.Forms.TabPage();
            this.panel7 = new System.Windows.Forms.Panel();
            this.btnEscribirSector = new System.Windows.Forms.Button();
            this.panelBloque3 = new System.Windows.Forms.Panel();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.sectorBloque3 = new global::IxreTix.cardData.blockData();
            this.panelBloque2 = new System.Windows.Forms.Panel();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.sectorBloque2 = new global::IxreTix.cardData.blockData();
            this.panelBloque1 = new System.Windows.Forms.Panel();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.sectorBloque1 = new global::IxreTix.cardData.blockData();
            this.tabBloque = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.bloqueIndividualEscribir = new global::IxreTix.cardData.blockData();
            this.btnEscribirBloque = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.bloqueIndividualLeer = new global::IxreTix.cardData.blockData();
            this.label2 = new System.Windows.Forms.Label();
            this.selectorBloque = new System.Windows.Forms.NumericUpDown();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.selectorSector)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.tabEscribir.SuspendLayout();
            this.tabSector.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panelBloque3.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.panelBloque2.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.panelBloque1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.tabBloque.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.selectorBloque)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.mifare1KData);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // mifare1KData
            // 
            resources.ApplyResources(this.mifare1KData, "mifare1KData");
            this.mifare1KData.Name = "mifare1KData";
            this.mifare1KData.RequestShowData += new System.EventHandler<IxreTix.code.RequestedShowDataEvent>(this.mifare1KData_RequestShowData);
            // 
            // selectorSector
            // 
            this.selectorSector.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.selectorSector, "selectorSector");
            this.selectorSector.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.selectorSector.Name = "selectorSector";
            this.selectorSector.ValueChanged += new System.EventHandler(this.selectorSector_ValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.txtKeyB);
            this.groupBox3.Controls.Add(this.btnChangePassword);
            this.groupBox3.Controls.Add(this.txtKeyA);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtKeyB
            // 
            resources.ApplyResources(this.txtKeyB, "txtKeyB");
            this.txtKeyB.Name = "txtKeyB";
            // 
            // btnChangePassword
            // 
            resources.ApplyResources(this.btnChangePassword, "btnChangePassword");
            this.btnChangePassword.Name = "btnChangePassword";
            this.btnChangePassword.UseVisualStyleBackColor = true;
            this.btnChangePassword.Click += new System.EventHandler(this.btnCambiarPassword_Click);
            // 
            // txtKeyA
            // 
            resources.ApplyResources(this.txtKeyA, "txtKeyA");
            this.txtKeyA.Name = "txtKeyA";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.radioTexto);
            this.groupBox4.Controls.Add(this.radioHex);
            this.groupBox4.Controls.Add(this.sectorData);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // radioTexto
            // 
            resources.ApplyResources(this.radioTexto, "radioTexto");
            this.radioTexto.Checked = true;
            this.radioTexto.Name = "radioTexto";
            this.radioTexto.TabStop = true;
            this.radioTexto.UseVisualStyleBackColor = true;
            this.radioTexto.CheckedChanged += new System.EventHandler(this.radioTexto_CheckedChanged);
            // 
            // radioHex
            // 
            resources.ApplyResources(this.radioHex, "radioHex");
            this.radioHex.Name = "radioHex";
            this.radioHex.UseVisualStyleBackColor = true;
            // 
            // sectorData
            // 
            this.sectorData.BackColor = System.Drawing.SystemColors.Window;
            this.sectorData.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.sectorData, "sectorData");
            this.sectorData.Name = "sectorData";
            this.sectorData.ReadOnly = true;
            // 
            // tabEscribir
            // 
            this.tabEscribir.Controls.Add(this.tabSector);
            this.tabEscribir.Controls.Add(this.tabBloque);
            this.tabEscribir.HotTrack = true;
            resources.ApplyResources(this.tabEscribir, "tabEscribir");
            this.tabEscribir.Name = "tabEscribir";
            this.tabEscribir.SelectedIndex = 0;
            // 
            // tabSector
            // 
            this.tabSector.Controls.Add(this.panel7);
            this.tabSector.Controls.Add(this.panelBloque3);
            this.tabSector.Controls.Add(this.panelBloque2);
            this.tabSector.Controls.Add(this.panelBloque1);
            resources.ApplyResources(this.tabSector, "tabSector");
            this.tabSector.Name = "tabSector";
            this.tabSector.UseVisualStyleBackColor = true;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.btnEscribirSector);
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // btnEscribirSector
            // 
            resources.ApplyResources(this.btnEscribirSector, "btnEscribirSector");
            this.btnEscribirSector.Name = "btnEscribirSector";
            this.btnEscribirSector.UseVisualStyleBackColor = true;
            this.btnEscribirSector.Click += new System.EventHandler(this.btnEscribirSector_Click);
            // 
            // panelBloque3
            // 
            this.panelBloque3.Controls.Add(this.groupBox7);
            resources.ApplyResources(this.panelBloque3, "panelBloque3");
            this.panelBloque3.Name = "panelBloque3";
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.sectorBloque3);
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // sectorBloque3
            // 
            this.sectorBloque3.Datos = new byte[] {
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0))};
            resources.ApplyResources(this.sectorBloque3, "sectorBloque3");
            this.sectorBloque3.Name = "sectorBloque3";
            this.sectorBloque3.ReadOnly = false;
            // 
            // panelBloque2
            // 
            this.panelBloque2.Controls.Add(this.groupBox6);
            resources.ApplyResources(this.panelBloque2, "panelBloque2");
            this.panelBloque2.Name = "panelBloque2";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.sectorBloque2);
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // sectorBloque2
            // 
            this.sectorBloque2.Datos = new byte[] {
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0))};
            resources.ApplyResources(this.sectorBloque2, "sectorBloque2");
            this.sectorBloque2.Name = "sectorBloque2";
            this.sectorBloque2.ReadOnly = false;
            // 
            // panelBloque1
            // 
            this.panelBloque1.Controls.Add(this.groupBox5);
            resources.ApplyResources(this.panelBloque1, "panelBloque1");
            this.panelBloque1.Name = "panelBloque1";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.sectorBloque1);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // sectorBloque1
            // 
            this.sectorBloque1.Datos = new byte[] {
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0))};
            resources.ApplyResources(this.sectorBloque1, "sectorBloque1");
            this.sectorBloque1.Name = "sectorBloque1";
            this.sectorBloque1.ReadOnly = false;
            // 
            // tabBloque
            // 
            this.tabBloque.Controls.Add(this.groupBox2);
            this.tabBloque.Controls.Add(this.groupBox1);
            this.tabBloque.Controls.Add(this.label2);
            this.tabBloque.Controls.Add(this.selectorBloque);
            resources.ApplyResources(this.tabBloque, "tabBloque");
            this.tabBloque.Name = "tabBloque";
            this.tabBloque.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.bloqueIndividualEscribir);
            this.groupBox2.Controls.Add(this.btnEscribirBloque);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // bloqueIndividualEscribir
            // 
            this.bloqueIndividualEscribir.Datos = new byte[] {
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0))};
            resources.ApplyResources(this.bloqueIndividualEscribir, "bloqueIndividualEscribir");
            this.bloqueIndividualEscribir.Name = "bloqueIndividualEscribir";
            this.bloqueIndividualEscribir.ReadOnly = false;
            // 
            // btnEscribirBloque
            // 
            resources.ApplyResources(this.btnEscribirBloque, "btnEscribirBloque");
            this.btnEscribirBloque.Name = "btnEscribirBloque";
            this.btnEscribirBloque.UseVisualStyleBackColor = true;
            this.btnEscribirBloque.Click += new System.EventHandler(this.button2_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.bloqueIndividualLeer);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // bloqueIndividualLeer
            // 
            this.bloqueIndividualLeer.Datos = new byte[] {
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0))};
            resources.ApplyResources(this.bloqueIndividualLeer, "bloqueIndividualLeer");
            this.bloqueIndividualLeer.Name = "bloqueIndividualLeer";
            this.bloqueIndividualLeer.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // selectorBloque
            // 
            resources.ApplyResources(this.selectorBloque, "selectorBloque");
            this.selectorBloque.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.selectorBloque.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.selectorBloque.Name = "selectorBloque";
            this.selectorBloque.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.selectorBloque.ValueChanged += new System.EventHandler(this.selectorBloque_ValueChanged);
            // 
            // Mifare1KEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(238)))), ((int)(((byte)(254)))));
            this.Controls.Add(this.tabEscribir);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.selectorSector);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Mifare1KEditor";
            this.Load += new System.EventHandler(this.Mifare1KEditor_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.selectorSector)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.tabEscribir.ResumeLayout(false);
            this.tabSector.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panelBloque3.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.panelBloque2.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.panelBloque1.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.tabBloque.ResumeLayout(false);
            this.tabBloque.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.selectorBloque)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnEscribirBloque;
        private cardData.Mifare1K mifare1KData;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown selectorSector;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.NumericUpDown selectorBloque;
        private System.Windows.Forms.Label label2;
        private IxreTix.cardData.blockData bloqueIndividualLeer;
        private IxreTix.cardData.blockData bloqueIndividualEscribir;
        private System.Windows.Forms.GroupBox groupBox3;
        private MaskedHexBox txtKeyA;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.RichTextBox sectorData;
        private System.Windows.Forms.RadioButton radioTexto;
        private System.Windows.Forms.RadioButton radioHex;
        private System.Windows.Forms.TabControl tabEscribir;
        private System.Windows.Forms.TabPage tabSector;
        private System.Windows.Forms.TabPage tabBloque;
        private System.Windows.Forms.Panel panelBloque1;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panelBloque3;
        private IxreTix.cardData.blockData sectorBloque3;
        private System.Windows.Forms.Panel panelBloque2;
        private IxreTix.cardData.blockData sectorBloque2;
        private IxreTix.cardData.blockData sectorBloque1;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.GroupBox groupBox6;
        public System.Windows.Forms.Button button1;
        public System.Windows.Forms.Button btnEscribirSector;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private MaskedHexBox txtKeyB;
        public System.Windows.Forms.Button btnChangePassword;
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using IxreTix.code;

namespace IxreTix.cardData
{
    /// <summary>
    /// One sector in the card map: its number on the colour of its state, and a box for the
    /// sector's own key. A click asks to show the whole sector (block -1).
    /// </summary>
    public class dataSector : UserControl
    {
        public enum EstadoSector
        {
            Vacio,
            Leido,
            Erroneo
        }

        private readonly Label titulo = new Label();
        private readonly MaskedHexBox clave = new MaskedHexBox();
        private EstadoSector estado;
        private int numeroSector;

        public event EventHandler<RequestedShowDataEvent> Clicked;

        public dataSector()
        {
            this.titulo.Dock = DockStyle.Fill;
            this.titulo.TextAlign = ContentAlignment.MiddleCenter;
            this.titulo.Click += (sender, e) => this.OnClick(e);
            this.clave.Dock = DockStyle.Bottom;
            this.Controls.Add(this.titulo);
            this.Controls.Add(this.clave);
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Estado = EstadoSector.Vacio;
        }

        /// <summary>
        /// The legend's colours: white when empty, dark green when read, red when the read failed.
        /// </summary>
        internal static Color ColorDe(EstadoSector estado)
        {
            return estado == EstadoSector.Leido ? Color.DarkGreen : estado == EstadoSector.Erroneo ? Color.Red : Color.White;
        }

        public EstadoSector Estado
        {
            get { return estado; }
            set
            {
                estado = value;
                this.BackColor = ColorDe(value);
                this.titulo.ForeColor = value == EstadoSector.Vacio ? Color.Black : Color.White;
            }
        }

        public byte[] Datos { get; set; }

        public int NumeroSector
        {
            get { return numeroSector; }
            set
            {
                numeroSector = value;
                this.titulo.Text = "Sector " + value;
            }
        }

        /// <summary>
        /// The key typed for this sector, or null while the box does not hold 12 hex digits.
        /// </summary>
        public byte[] Password
        {
            get { return clave.Text.Replace(" ", string.Empty).Length == 12 ? clave.Bytes : null; }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (Clicked != null)
                Clicked(this, new RequestedShowDataEvent((byte)numeroSector, -1));
        }
    }
}

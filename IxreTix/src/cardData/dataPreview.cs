using System;
using System.Drawing;
using System.Windows.Forms;
using IxreTix.code;

namespace IxreTix.cardData
{
    /// <summary>
    /// One sector's data blocks, a line each in hex, marked with the colour of the sector's state.
    /// Sector 0 shows blocks 1 and 2 only. A click asks to show the block clicked.
    /// </summary>
    public class dataPreview : UserControl
    {
        private dataSector.EstadoSector estado;
        private byte[] data;

        public event EventHandler<RequestedShowDataEvent> RequestShowData;

        public dataPreview()
        {
            this.Bloques = 3;
        }

        public int Bloques { get; set; }

        public byte Sector { get; set; }

        public dataSector.EstadoSector Estado
        {
            get { return estado; }
            set
            {
                estado = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Bloques blocks of 16 bytes, or null when the sector holds nothing to show.
        /// </summary>
        public byte[] Data
        {
            get { return data; }
            set
            {
                data = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// The first block shown: 1 in sector 0, whose block 0 is left out, else 0.
        /// </summary>
        private int PrimerBloque
        {
            get { return 3 - Bloques; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int alto = this.ClientSize.Height / Bloques;
            for (int i = 0; i < Bloques; i++)
            {
                using (Brush color = new SolidBrush(dataSector.ColorDe(estado)))
                    e.Graphics.FillRectangle(color, 1, i * alto + 2, 10, alto - 4);
                e.Graphics.DrawRectangle(Pens.Gray, 1, i * alto + 2, 10, alto - 4);
                TextRenderer.DrawText(e.Graphics, Sector + "/" + (PrimerBloque + i), this.Font, new Point(16, i * alto), this.ForeColor);
                if (data != null)
                    TextRenderer.DrawText(e.Graphics, BitConverter.ToString(data, 16 * i, 16).Replace("-", " "), this.Font, new Point(56, i * alto), this.ForeColor);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int fila = Math.Min(e.Y * Bloques / this.ClientSize.Height, Bloques - 1);
            if (RequestShowData != null)
                RequestShowData(this, new RequestedShowDataEvent(Sector, PrimerBloque + fila));
        }
    }
}

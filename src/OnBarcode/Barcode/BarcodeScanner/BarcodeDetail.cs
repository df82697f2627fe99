/*
 * Holds one decoded barcode result as a plain mutable record: a text value, an integer rotation
 * and four float coordinate pairs. Each property's getter and setter only return and store its
 * backing field.
 */
namespace OnBarcode.Barcode.BarcodeScanner {
    public class BarcodeDetail
    {
        /// <summary>
        /// Stays null until Data is assigned. The setter does no checks, so null or empty text is
        /// kept exactly as given.
        /// </summary>
        private string data;
        private int rotation;
        /// <summary>
        /// The eight coordinate fields are independent, and nothing keeps them consistent with each
        /// other or with Rotation. Any coordinate that is never set reads as 0.
        /// </summary>
        private float x1;
        private float y1;
        private float x2;
        private float y2;
        private float x3;
        private float y3;
        private float x4;
        private float y4;

        public string Data
        {
            get { return this.data; }
            set { this.data = value; }
        }

        public int Rotation
        {
            get { return this.rotation; }
            set { this.rotation = value; }
        }

        public float X1
        {
            get { return this.x1; }
            set { this.x1 = value; }
        }

        public float Y1
        {
            get { return this.y1; }
            set { this.y1 = value; }
        }

        public float X2
        {
            get { return this.x2; }
            set { this.x2 = value; }
        }

        public float Y2
        {
            get { return this.y2; }
            set { this.y2 = value; }
        }

        public float X3
        {
            get { return this.x3; }
            set { this.x3 = value; }
        }

        public float Y3
        {
            get { return this.y3; }
            set { this.y3 = value; }
        }

        public float X4
        {
            get { return this.x4; }
            set { this.x4 = value; }
        }

        public float Y4
        {
            get { return this.y4; }
            set { this.y4 = value; }
        }
    }
}

/*
 * Describes one capture size with a display name and a Use flag. Equality covers width, height and
 * name, while ToString gives only width by height, which ScreenshotsTool uses in file names.
 */
using UnityEngine;

namespace STool
{
    [System.Serializable]
    public struct Resolution
    {
        public string Name;
        public int Width;
        public int Height;
        public bool Use;

        public Resolution(int width, int height, string name)
        {
            this.Width = width;
            this.Height = height;
            this.Name = name;
            // Both constructors turn Use on; a default-constructed value has it off.
            this.Use = true;
        }

        public Resolution(int width, int height)
        {
            this.Width = width;
            this.Height = height;
            this.Name = Width + "x" + Height;
            this.Use = true;
        }

        public override string ToString()
        {
            return Width + "x" + Height;
        }

        /// <summary>
        /// Example: (1920,1080) with its generated name "1920x1080" equals (1920,1080,"1920x1080")
        /// but not (1920,1080,"Full HD"), although both print as 1920x1080.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (obj.GetType() != GetType()) return false;
            Resolution other = (Resolution)obj;
            return Width == other.Width &&
                Height == other.Height &&
                string.Equals(Name, other.Name);
        }

        public override int GetHashCode()
        {
            // Combines the same three fields Equals compares, so equal values hash alike.
            return Width.GetHashCode() ^ Height.GetHashCode() ^ Name.GetHashCode();
        }

        public static bool operator ==(Resolution r1, Resolution r2)
        {
            return r1.Equals(r2);
        }

        public static bool operator !=(Resolution r1, Resolution r2)
        {
            return !r1.Equals(r2);
        }
    }
}

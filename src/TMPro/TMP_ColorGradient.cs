/*
 * A ScriptableObject holding the four corner colours of a text gradient. The constructors fill all
 * four corners with white, with one given colour, or with four separate colours.
 */
using System;
using UnityEngine;

namespace TMPro
{
    [Serializable]
    public class TMP_ColorGradient : ScriptableObject
    {
        public Color topLeft;
        public Color topRight;
        public Color bottomLeft;
        public Color bottomRight;

        // Constructors
        public TMP_ColorGradient()
        {
            Color white = Color.white;
            this.topLeft = white;
            this.topRight = white;
            this.bottomLeft = white;
            this.bottomRight = white;
        }

        public TMP_ColorGradient(Color color)
        {
            this.topLeft = color;
            this.topRight = color;
            this.bottomLeft = color;
            this.bottomRight = color;
        }

        public TMP_ColorGradient(Color color0, Color color1, Color color2, Color color3)
        {
            // color0 to color3 map to top-left, top-right, bottom-left and bottom-right, in that
            // order.
            this.topLeft = color0;
            this.topRight = color1;
            this.bottomLeft = color2;
            this.bottomRight = color3;
        }
    }
}

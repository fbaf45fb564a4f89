/*
 * Holds a platform preset: its outline points, an image id, and two flat tile arrays (tiles and a
 * layer) sized by that id. Both constructors map imgid 0 to 3 onto grids of 4x3, 6x5, 8x6 or 10x8
 * tiles. The first constructor copies a 2D grid into the 80-byte arrays; the second keeps the
 * given flat arrays as they are.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class EnginPlatformPresetClass
    {
        public int imgid = new int();
        public bool IsOneWay = new bool();
        public bool Hurt = new bool();
        /// <summary>
        /// 80 bytes fits the largest grid, 10x8. Smaller grids use only the front of the array.
        /// </summary>
        public byte[] Tiles = new byte[80];
        public byte[] Tiles_Layer = new byte[80];

        public byte _Tiles_X = new byte();
        public byte _Tiles_Y = new byte();

        public Vector2[] Points;
        public int Number_Of_Points;

        public EnginPlatformPresetClass(Vector2[] points, int numberofpoints, byte idnumer, byte[,] tiles, byte[,] tileslayer)
        {
            imgid = idnumer;
            Points = points;
            Number_Of_Points = numberofpoints;

            // Any other imgid leaves both sizes at 0, so no tiles are copied.
            if (imgid == 0)
            {
                _Tiles_X = 4;
                _Tiles_Y = 3;
            }
            else if (imgid == 1)
            {
                _Tiles_X = 6;
                _Tiles_Y = 5;
            }
            else if (imgid == 2)
            {
                _Tiles_X = 8;
                _Tiles_Y = 6;
            }
            else if (imgid == 3)
            {
                _Tiles_X = 10;
                _Tiles_Y = 8;
            }

            // Flattening is column-major, with x outer and y inner, so index = x * _Tiles_Y + y.
            // For imgid 1 (6x5), tile (2,3) lands at 13. Both 2D arrays must be at least _Tiles_X
            // by _Tiles_Y.
            int ind = new int();
            for (int x = 0; x < _Tiles_X; x++)
            {
                for (int y = 0; y < _Tiles_Y; y++)
                {
                    Tiles[ind] = tiles[x, y];
                    Tiles_Layer[ind] = tileslayer[x, y];
                    ind++;
                }
            }
        }
        public EnginPlatformPresetClass(Vector2[] points, int numberofpoints, byte idnumer, byte[] tiles, byte[] tileslayer)
        {
            imgid = idnumer;
            Points = points;
            Number_Of_Points = numberofpoints;

            if (imgid == 0)
            {
                _Tiles_X = 4;
                _Tiles_Y = 3;
            }
            else if (imgid == 1)
            {
                _Tiles_X = 6;
                _Tiles_Y = 5;
            }
            else if (imgid == 2)
            {
                _Tiles_X = 8;
                _Tiles_Y = 6;
            }
            else if (imgid == 3)
            {
                _Tiles_X = 10;
                _Tiles_Y = 8;
            }

            // These arrays are stored by reference, and their lengths are taken as given.
            Tiles = tiles;
            Tiles_Layer = tileslayer;
        }
    }
}

/*
 * Defines data types for live tiles, a Color with float channels and a user record, plus a
 * LiveTileManager whose methods return fixed results without touching any tile. The tile data
 * classes form a hierarchy under ShellTileData. LiveTileManager picks a helper by the static type
 * of the data passed, and Create and Update differ only in the flag they pass.
 */
namespace BradaVik
{
    using System;

#region Live Tile

    public class Color
    {
        /// <summary>
        /// Channels are stored as given, with no range check; values of 1.0 or more read back as
        /// 255 through the byte getters.
        /// </summary>
        public Color(float a, float r, float g, float b)
        {
            this.a = a;
            this.r = r;
            this.g = g;
            this.b = b;
        }

        /// <summary>
        /// Bytes are divided by 256, not 255, so 255 becomes 0.99609375 and 128 becomes 0.5; the
        /// byte getters multiply by 256 and return the original value.
        /// </summary>
        public Color(byte a, byte r, byte g, byte b)
        {
            this.a = a / 256f;
            this.r = r / 256f;
            this.g = g / 256f;
            this.b = b / 256f;
        }
            

        public float a { get; set; }
        public float r { get; set; }
        public float g { get; set; }
        public float b { get; set; }

        public byte A
        {
            get
            {
                // Multiplying by 256 undoes the byte constructor; a channel of 1.0 gives 256,
                // which is held at 255, the largest byte.
                return (byte)Math.Min(a * 256, 255);
            }
        }

        public byte R
        {
            get
            {
                return (byte)Math.Min(r * 256, 255);
            }
        }

        public byte G
        {
            get
            {
                return (byte)Math.Min(g * 256, 255);
            }
        }

        public byte B
        {
            get
            {
                return (byte)Math.Min(b * 256, 255);
            }
        }
    }

    public abstract class ShellTileData
    {
        /// <summary>
        /// The protected constructor means only subclasses create tile data.
        /// </summary>
        protected ShellTileData() { }
        public string Title { get; set; }
    }

    public class StandardTileData : ShellTileData
    {
        public StandardTileData() { }
        public Uri BackBackgroundImage { get; set; }
        public string BackContent { get; set; }
        public Uri BackgroundImage { get; set; }
        public string BackTitle { get; set; }
        public int? Count { get; set; }
    }

    /// <summary>
    /// Adds small and wide images to the standard front and back fields it inherits.
    /// </summary>
    public class FlipTileData : StandardTileData
    {
        public FlipTileData() { }
        public Uri SmallBackgroundImage { get; set; }
        public Uri WideBackBackgroundImage { get; set; }
        public string WideBackContent { get; set; }
        public Uri WideBackgroundImage { get; set; }
    }

    public class IconicTileData : ShellTileData
    {
        public IconicTileData() { }
        public Color BackgroundColor { get; set; }
        public int? Count { get; set; }
        public Uri IconImage { get; set; }
        public Uri SmallIconImage { get; set; }
        public string WideContent1 { get; set; }
        public string WideContent2 { get; set; }
        public string WideContent3 { get; set; }
    }

    public class CycleTileData : ShellTileData
    {
        public CycleTileData() { }
        public CycleTileData(string xmlContent) { }
        public int? Count { get; set; }
        public System.Collections.Generic.List<System.Uri> CycleImages { get; set; }
        public Uri SmallBackgroundImage { get; set; }
    }

    public class LiveTileManager
    {
        public LiveTileManager() { }
        /// <summary>
        /// Create passes createIfNotExists as true and Update passes false; the helper chosen by
        /// the data's type decides the result.
        /// </summary>
        public static bool CreateLiveTile(string tileName, FlipTileData data, Uri navigateUri)
        {
            return CreateLiveTileHelper(tileName, data, navigateUri, true);
        }

        public static bool UpdateLiveTile(string tileName, FlipTileData data, Uri navigateUri)
        {
            return CreateLiveTileHelper(tileName, data, navigateUri, false);
        }

        private static bool CreateLiveTileHelper(string tileName, FlipTileData data, Uri navigateUri, bool createIfNotExists)
        {
            // Flip and cycle tiles always report false.
            return false;
        }

        public static bool CreateLiveTile(string tileName, CycleTileData data, Uri navigateUri)
        {
            return CreateLiveTileHelper(tileName, data, navigateUri, true);
        }

        public static bool UpdateLiveTile(string tileName, CycleTileData data, Uri navigateUri)
        {
            return CreateLiveTileHelper(tileName, data, navigateUri, false);
        }

        private static bool CreateLiveTileHelper(string tileName, CycleTileData data, Uri navigateUri, bool createIfNotExists)
        {
            return false;
        }

        public static bool CreateLiveTile(string tileName, IconicTileData data, Uri navigateUri)
        {
            return CreateLiveTileHelper(tileName, data, navigateUri, true);
        }

        public static bool UpdateLiveTile(string tileName, IconicTileData data, Uri navigateUri)
        {
            return CreateLiveTileHelper(tileName, data, navigateUri, false);
        }

        private static bool CreateLiveTileHelper(string tileName, IconicTileData data, Uri navigateUri, bool createIfNotExists)
        {
            // Iconic tiles always report true, unlike the flip and cycle overloads.
            return true;
        }

        public static bool RemoveLiveTile(string tileName)
        {
            // Reports true for any name; together with IsLiveTileExists, a caller sees every tile
            // as existing and removable.
            return true;
        }

        public static bool IsLiveTileExists(string tileName)
        {
            return true;
        }
    }

#endregion // Live Tile

    #region Interop

    public class Interop
    {
        public Interop(){}
        public static bool IsHostWindowInitialized { get; set; }
    }


    public class UserInfo
    {
        /// <summary>
        /// Creates a new UserInfo
        /// </summary>
        public UserInfo(){}

        /// <summary>
        /// Gets or sets the UserId
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the UserName
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the DisplayName
        /// </summary>
        public string DisplayName { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// Left unset, LastActive holds DateTime.MinValue, the default for the struct.
        /// </summary>
        public DateTime LastActive { get; set; }
    }

    #endregion // Interop
}

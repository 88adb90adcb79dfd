/*
 * Loads the .ttf files found by Directory.GetFiles in a Fonts folder under the application base
 * directory into one shared private font collection, and finds a family in it by name, ignoring
 * case. Call LoadFonts before GetFontFamily.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;

public static class FontLoader
{
    public static PrivateFontCollection CustomFonts { get; private set; }

    public static void LoadFonts()
    {
        // Each call replaces the collection with a new, empty one before filling it.
        CustomFonts = new PrivateFontCollection();

        string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fonts");

        foreach (string font in Directory.GetFiles(dir, "*.ttf"))
        {
            CustomFonts.AddFontFile(font);
        }
    }

    public static FontFamily GetFontFamily(string name)
    {
        // Returns null when no family name matches.
        return Array.Find(
            CustomFonts.Families,
            f => f.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)
        );
    }
}

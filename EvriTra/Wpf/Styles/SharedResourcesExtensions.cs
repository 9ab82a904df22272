/*
 * Gives Windows Forms code fixed colours for the theme's named keys. A static table maps each
 * ThemeResourceKey member to a System.Drawing.Color, and GetColor, which can also be called as
 * key.GetColor(), looks the key up. SharedResources.GetColor forwards here. The table takes no
 * ThemeType, so a key gives the same colour whichever theme is in use.
 */
using System.Collections.Generic;

namespace EvriTra.Wpf.Styles
{
    /// <summary>
    /// The theme's named colours for Windows Forms controls.
    /// </summary>
    public static class SharedResourcesExtensions
    {
        /// <summary>
        /// Built once, when the class is first used. Each of the 37 enum members has exactly one
        /// entry, and every entry has alpha 255, so all colours are fully opaque. The collection
        /// initializer adds entries with Add, so a key listed twice throws while the type
        /// initializes, and every later use of the class then fails. Several keys share a colour:
        /// MissingParameter and ParameterMissingColor, SharedMapping and SharedParameterColor,
        /// GridRowBackground and ExportRowBackground, AddSubCategory and
        /// GridModifiedCellBackground, DataGridCellPale and GridAlternateRowBackground,
        /// GroupFamilyTemplate and ExportReadOnlyCellBackground, and AICeilingLighterBlue and
        /// ExportSelectedCellBackground. Changing one key of a pair leaves the other as it is.
        /// </summary>
        private static readonly Dictionary<ThemeResourceKey, System.Drawing.Color> _colors = new Dictionary<ThemeResourceKey, System.Drawing.Color>
        {
            { ThemeResourceKey.ErrorBrush, System.Drawing.Color.FromArgb(255, 214, 69, 65) },
            { ThemeResourceKey.AICeilingLighterBlue, System.Drawing.Color.FromArgb(255, 204, 229, 255) },
            { ThemeResourceKey.AddSubCategory, System.Drawing.Color.FromArgb(255, 255, 235, 156) },
            { ThemeResourceKey.AndroidGreenLight, System.Drawing.Color.FromArgb(255, 200, 230, 160) },
            { ThemeResourceKey.BackGroundMemberColor, System.Drawing.Color.FromArgb(255, 230, 230, 230) },
            { ThemeResourceKey.ChangingValue, System.Drawing.Color.FromArgb(255, 204, 102, 0) },
            { ThemeResourceKey.ComparisonDifferentBuiltInParameterColor, System.Drawing.Color.FromArgb(255, 255, 204, 153) },
            { ThemeResourceKey.ComparisonDifferentIsInstanceColor, System.Drawing.Color.FromArgb(255, 204, 204, 255) },
            { ThemeResourceKey.ComparisonDifferentIsSharedColor, System.Drawing.Color.FromArgb(255, 255, 204, 229) },
            { ThemeResourceKey.ComparisonDifferentParameterGroupColor, System.Drawing.Color.FromArgb(255, 204, 255, 229) },
            { ThemeResourceKey.ComparisonDifferentParameterTypeColor, System.Drawing.Color.FromArgb(255, 255, 229, 204) },
            { ThemeResourceKey.ComparisonDifferentValueForegroundColor, System.Drawing.Color.FromArgb(255, 192, 0, 0) },
            { ThemeResourceKey.ComparisonParameterNotFoundColor, System.Drawing.Color.FromArgb(255, 255, 153, 153) },
            { ThemeResourceKey.ComparisonSharedParameterNotFoundColor, System.Drawing.Color.FromArgb(255, 255, 102, 102) },
            { ThemeResourceKey.DataGridCellPale, System.Drawing.Color.FromArgb(255, 245, 245, 245) },
            { ThemeResourceKey.FamilyParameter, System.Drawing.Color.FromArgb(255, 221, 235, 247) },
            { ThemeResourceKey.FamilyTypeParameterColor, System.Drawing.Color.FromArgb(255, 226, 239, 218) },
            { ThemeResourceKey.ForumlaParameter, System.Drawing.Color.FromArgb(255, 237, 226, 246) },
            { ThemeResourceKey.GroupFamilyTemplate, System.Drawing.Color.FromArgb(255, 242, 242, 242) },
            { ThemeResourceKey.MissingParameter, System.Drawing.Color.FromArgb(255, 217, 217, 217) },
            { ThemeResourceKey.NewDraftParameter, System.Drawing.Color.FromArgb(255, 198, 239, 206) },
            { ThemeResourceKey.NewSharedParameter, System.Drawing.Color.FromArgb(255, 180, 222, 190) },
            { ThemeResourceKey.ParameterMissingColor, System.Drawing.Color.FromArgb(255, 217, 217, 217) },
            { ThemeResourceKey.SharedMapping, System.Drawing.Color.FromArgb(255, 189, 215, 238) },
            { ThemeResourceKey.SharedParameterColor, System.Drawing.Color.FromArgb(255, 189, 215, 238) },
            { ThemeResourceKey.UniquedIDValue, System.Drawing.Color.FromArgb(255, 255, 255, 204) },
            { ThemeResourceKey.UpdateSharedParameter, System.Drawing.Color.FromArgb(255, 155, 194, 230) },
            { ThemeResourceKey.GridRowBackground, System.Drawing.Color.FromArgb(255, 255, 255, 255) },
            { ThemeResourceKey.ExportRowBackground, System.Drawing.Color.FromArgb(255, 255, 255, 255) },
            { ThemeResourceKey.GridModifiedCellBackground, System.Drawing.Color.FromArgb(255, 255, 235, 156) },
            { ThemeResourceKey.ExportModifiedCellBackground, System.Drawing.Color.FromArgb(255, 255, 242, 204) },
            { ThemeResourceKey.GridReadOnlyCellBackground, System.Drawing.Color.FromArgb(255, 211, 211, 211) },
            { ThemeResourceKey.ExportReadOnlyCellBackground, System.Drawing.Color.FromArgb(255, 242, 242, 242) },
            { ThemeResourceKey.GridAlternateRowBackground, System.Drawing.Color.FromArgb(255, 245, 245, 245) },
            { ThemeResourceKey.ExportAlternateRowBackground, System.Drawing.Color.FromArgb(255, 250, 250, 250) },
            { ThemeResourceKey.GridSelectedCellBackground, System.Drawing.Color.FromArgb(255, 0, 120, 215) },
            { ThemeResourceKey.ExportSelectedCellBackground, System.Drawing.Color.FromArgb(255, 204, 229, 255) },
        };

        public static System.Drawing.Color GetColor(this ThemeResourceKey key)
        {
            // A key missing from the table returns Color.Empty instead of throwing; callers can
            // test for this with IsEmpty. Such a key could be a member added to ThemeResourceKey
            // without an entry here, or an integer cast to the enum outside its members.
            return _colors.TryGetValue(key, out var color) ? color : System.Drawing.Color.Empty;
        }
    }
}

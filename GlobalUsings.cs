// Ac.Mui's Localization, not WPF's System.Windows.Localization, wherever a file imports both.
global using Localization = Ac.Mui.Localization;

using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Revit.SmartBrowser.LoggerUtilities
{
    /// <summary>
    /// While initialized, keeps the lines the add-in logs in a table, and shows them as a report
    /// at the end of the work (e.g. a library synchronization).
    /// </summary>
    public static class LoggerByDataTable
    {
        private static DataTable _log;
        private static bool _withTime;

        /// <summary>
        /// Starts keeping the logged lines; withTime adds the time of each line, keepRows keeps
        /// the lines of a log already started.
        /// </summary>
        public static void Init(bool withTime, bool withCount, bool keepRows)
        {
            if (keepRows && _log != null)
            {
                return;
            }
            _withTime = withTime;
            _log = new DataTable("Log");
            if (withCount)
            {
                _log.Columns.Add("#", typeof(int));
            }
            if (withTime)
            {
                _log.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderTime"), typeof(string));
            }
            _log.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderMessage"), typeof(string));
        }

        /// <summary>
        /// The lines kept since Init; null when no log is started.
        /// </summary>
        public static DataTable Log
        {
            get { return _log; }
        }

        internal static void Add(string line)
        {
            if (_log == null)
            {
                return;
            }
            var row = _log.NewRow();
            if (_log.Columns.Contains("#"))
            {
                row["#"] = _log.Rows.Count + 1;
            }
            if (_withTime)
            {
                row[_log.Columns.Count - 2] = DateTime.Now.ToString("HH:mm:ss");
            }
            row[_log.Columns.Count - 1] = line ?? string.Empty;
            _log.Rows.Add(row);
        }

        /// <summary>
        /// Shows the kept lines; with onlyWhenLogged nothing is shown when there are none.
        /// </summary>
        public static void Show(bool onlyWhenLogged)
        {
            if (_log == null || (onlyWhenLogged && _log.Rows.Count == 0))
            {
                return;
            }
            using (var form = new Form())
            {
                form.Text = ConfigAppDomain.GetComponentDisplayName();
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ClientSize = new Size(640, 360);
                var grid = new DataGridView
                {
                    Dock = DockStyle.Fill,
                    ReadOnly = true,
                    AllowUserToAddRows = false,
                    RowHeadersVisible = false,
                    AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                    DataSource = _log,
                };
                form.Controls.Add(grid);
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Stops keeping lines and drops the kept ones.
        /// </summary>
        public static void Dispose()
        {
            _log?.Dispose();
            _log = null;
        }
    }
}

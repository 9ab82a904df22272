/*
 * Holds one CNC command together with its code, its distance from the start or end, its length and
 * its tolerance. Each property setter stores the value and then raises PropertyChanged, so
 * anything subscribed to the event sees every edit.
 */
using System.ComponentModel;

namespace EvriTra.ElementExtentions.StorageClasses.CNC.DataClasses
{
    public class CncCommandInfo : INotifyPropertyChanged
    {
        private CncCommand command;
        private string commandCode = "";
        private double commandLength;
        private double dimensionFromStartEnd;
        private double commandTolerance;

        /// <summary>
        /// The command code starts as an empty string, the three numeric values start at zero, and
        /// the command keeps its type's default.
        /// </summary>
        public CncCommandInfo()
        {
        }

        /// <summary>
        /// The distance argument comes before the length here, unlike the field order. Because
        /// fields are assigned directly, no PropertyChanged event fires during construction.
        /// </summary>
        public CncCommandInfo(CncCommand command, string commandCode, double dimensionFromStartEnd,
            double commandLength, double commandTolerance)
        {
            this.command = command;
            this.commandCode = commandCode;
            this.dimensionFromStartEnd = dimensionFromStartEnd;
            this.commandLength = commandLength;
            this.commandTolerance = commandTolerance;
        }

        public CncCommand Command
        {
            get => command;
            // The event fires on every set, even when the new value equals the old one.
            set { command = value; OnPropertyChanged(nameof(Command)); }
        }

        public string CommandCode
        {
            get => commandCode;
            set { commandCode = value; OnPropertyChanged(nameof(CommandCode)); }
        }

        public double DimensionFromStartEnd
        {
            get => dimensionFromStartEnd;
            set { dimensionFromStartEnd = value; OnPropertyChanged(nameof(DimensionFromStartEnd)); }
        }

        public double CommandTolerance
        {
            get => commandTolerance;
            set { commandTolerance = value; OnPropertyChanged(nameof(CommandTolerance)); }
        }

        public double CommandLength
        {
            get => commandLength;
            set { commandLength = value; OnPropertyChanged(nameof(CommandLength)); }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When nothing is subscribed, the null-conditional call raises nothing.
        /// </summary>
        private void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}

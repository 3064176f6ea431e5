/*
 * Holds one CNC command together with its code text, a dimension measured from the start or end, a
 * length and a tolerance. The full constructor sets all five values at once. The parameterless one
 * leaves the code empty and the numbers at zero, to be set through the properties. The setters
 * store values directly and do not raise PropertyChanged.
 */
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using System.ComponentModel;

namespace GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses
{
    public class CncCommandInfo:INotifyPropertyChanged
    {
        public CncCommandInfo()
        {

        }
        public CncCommandInfo(CncCommand command, string commandCode, double dimensionFromStartEnd, double commandLength, double commandTolerance)
        {
            this.command = command;
            this.commandCode = commandCode;
            this.dimensionFromStartEnd = dimensionFromStartEnd;
            this.commandLength = commandLength;
            this.commandTolerance = commandTolerance;
        }

        private CncCommand command;

        public CncCommand Command
        {
            get { return command; }
            set { command = value; }
        }
        /// <summary>
        /// CommandCode starts as an empty string rather than null, so an object made with the
        /// parameterless constructor still holds a usable string.
        /// </summary>
        private string commandCode="";
        public string CommandCode
        {
            get { return commandCode; }
            set { commandCode = value; }
        }
        private double dimensionFromStartEnd;
        public double DimensionFromStartEnd
        {
            get { return dimensionFromStartEnd; }
            set { dimensionFromStartEnd = value; }
        }
        private double commandTolerance;
        public double CommandTolerance
        {
            get { return commandTolerance; }
            set { commandTolerance = value; }
        }
        private double commandLength;
        public double CommandLength
        {
            get { return commandLength; }
            set { commandLength = value; }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        
    }
}

/*
 * An attribute that SliderEditor reads for a property's track bar bounds and scale; the bar
 * position equals the value times Factor.
 */
using System;

namespace ScriptingSystem
{
    public class SliderRange : Attribute
    {
        int maxValue;
        int minValue;
        int factor;

        public SliderRange()
        {
            // Factor defaults to 1, while both bounds stay 0 unless set.
            factor = 1;
        }
        public int MaxValue
        {
            get
            { return maxValue; }
            set
            { maxValue=value; }
        }
        public int MinValue
        {
            get
            { return minValue; }
            set
            { minValue=value;}
        }
        public int Factor
        {
            get
            { return factor; }
            set
            {factor=value;}
        }
    }
}

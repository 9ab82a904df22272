/*
 * Pairs an element of any type with an integer number and a calculated mark string, all three
 * supplied together through the constructor.
 */
using System.ComponentModel.Design;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering
{
    public class ElementAndCalculatedNumber<T>
    {
        public T Element { get; set; }

        public int Number { get; set; }

        public string CalculatedMark { get; set; }

        public ElementAndCalculatedNumber(int number, string calculatedMark, T element)
        {
            Number = number;
            CalculatedMark = calculatedMark;
            Element =  element;
        }

    }
}

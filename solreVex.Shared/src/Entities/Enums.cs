/*
 * Defines four two-member enums whose values are pinned explicitly to zero and one.
 */
using System.ComponentModel.DataAnnotations;

namespace solreVex.Shared.Entities
{
    public enum InputDataType
    {
        /// <summary>
        /// Zero is the default, so an unset field reads as Decimal.
        /// </summary>
        Decimal = 0,
        Hexadecimal = 1
    }
    
    public enum MappingType
    {
        InputData = 0,
        OutputData = 1
    }

    public enum SortOrder
    {
        Ascending = 0,
        Descending = 1
    }

    public enum Target
    {
        BeforePrint = 0,
        AfterPrint = 1
    }
}

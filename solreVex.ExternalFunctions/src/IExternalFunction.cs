/*
 * Contract for an operation with named input variables, an Exec call and an ExternalResult
 * outcome.
 */
using System.Collections.Generic;

namespace solreVex.ExternalFunctions
{
    public interface IExternalFunction
    {
        void Exec();
        IDictionary<string,object> InputVariables { get; set; }
        ExternalResult Result { get; }
    }
}

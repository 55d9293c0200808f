/*
 * Names coding events and outcomes; CodingStep is 5 and CardFinished is set to 7, leaving 6
 * without a name.
 */
namespace Quanedex.UniC10.Shared.Results;

public enum CodingResult
{
    CodingStart,
    CodingSuccess,
    CodingFail,
    CardRemoved,
    CodingError,
    CodingStep,
    CardFinished = 7
}

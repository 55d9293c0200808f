// Stand-in: System.IO.Pipes.NamedPipeServerStreamAcl (.NET 5) for net48, where the constructor takes the PipeSecurity.
namespace System.IO.Pipes;

public static class NamedPipeServerStreamAcl
{
    public static NamedPipeServerStream Create(string pipeName, PipeDirection direction, int maxNumberOfServerInstances,
        PipeTransmissionMode transmissionMode, PipeOptions options, int inBufferSize, int outBufferSize,
        PipeSecurity? pipeSecurity, HandleInheritability inheritability = HandleInheritability.None,
        PipeAccessRights additionalAccessRights = default) =>
        new(pipeName, direction, maxNumberOfServerInstances, transmissionMode, options, inBufferSize, outBufferSize,
            pipeSecurity, inheritability, additionalAccessRights);
}

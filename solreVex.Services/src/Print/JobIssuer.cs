/*
 * Who issued a print job: a user action or an automatic trigger.
 */
using System.ComponentModel;

namespace solreVex.Services.Print
{
    public enum JobIssuer
    {
        [Description("The job was issued via a user interaction.")]
        Manual,
        [Description("The job was issued automatically via a trigger condition.")]
        Trigger
    }
}

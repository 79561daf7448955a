/*
 * Lists prompt kinds with fixed numeric values, None being zero.
 */
using System.Collections.Generic;

namespace Kamolika.Python.Data
{
    public enum AIPromptType
    {
        None = 0,
        Input = 1,
        Output = 2,
        Freeform = 3,
        Dictionary = 4

    }
}

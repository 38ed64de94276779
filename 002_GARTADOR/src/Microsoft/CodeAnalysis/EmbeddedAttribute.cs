/*
 * Declares EmbeddedAttribute locally and suppresses warning CS0436 about conflicts with imported
 * types.
 */
#pragma warning disable 0436

using System;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}

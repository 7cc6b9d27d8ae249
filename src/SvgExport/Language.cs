/*
 * Declares an internal enum of six values, numbered zero to five in declaration order.
 */
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace SvgExport
{
    internal enum Language
    {
        /// <summary>
        /// Being zero, this is also the default value of Language.
        /// </summary>
        text,
        javascript,
        css,
        html,
        markdown,
        richtext
    };
}

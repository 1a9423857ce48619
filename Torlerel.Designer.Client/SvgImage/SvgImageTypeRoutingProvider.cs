/*
 * Resolves the SVG image type's full name to its editor type using a single-entry table.
 */
using System;
using System.Collections.Generic;

namespace Torlerel.Designer.Client.SvgImage
{
    public class SvgImageTypeRoutingProvider
    {
        private readonly Dictionary<string, Type> _routingTable;
        
        public SvgImageTypeRoutingProvider()
        {
            _routingTable = new Dictionary<string, Type>
            {
                { "Torlerel.Drawing.SvgImage", typeof(SvgImageEditor) }
            };
        }

        public Type GetEditorType(string typeName)
        {
            // Returns null for any name not in the table, and throws ArgumentNullException when
            // typeName is null.
            _routingTable.TryGetValue(typeName, out var editorType);
            return editorType;
        }
    }
}

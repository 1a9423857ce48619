/*
 * Maps a full type name to the editor that DesignSession.ApplyTypeRouting attaches to that type;
 * only Torlerel.AnchorStyles is mapped, to AnchorEditor.
 */
using System;
using System.Collections.Generic;

namespace Torlerel.Designer.Client.Anchor
{
    public class AnchorTypeRoutingProvider
    {
        private readonly Dictionary<string, Type> _routingTable;
        
        public AnchorTypeRoutingProvider()
        {
            _routingTable = new Dictionary<string, Type>
            {
                { "Torlerel.AnchorStyles", typeof(AnchorEditor) }
            };
        }

        public Type GetEditorType(string typeName)
        {
            // An unmapped name leaves editorType null, which the caller skips.
            _routingTable.TryGetValue(typeName, out var editorType);
            return editorType;
        }
    }
}

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Client.Anchor;
using Torlerel.Designer.Client.ContentAlignment;
using Torlerel.Designer.Client.Dock;
using Torlerel.Designer.Client.Image;
using Torlerel.Designer.Client.SvgImage;
using Torlerel.Designer.Protocol.Image;
using Torlerel.Designer.Server;

namespace TorlerelDesigner.Example
{
    /// <summary>
    /// Does the part of Visual Studio's designer: a design surface for the form SampleApp.Form1 of
    /// a project folder, with the designer session, the client and the form's resources among the
    /// surface's services, where the editors find them.
    /// </summary>
    public sealed class DesignSession : IDisposable
    {
        public const string FormClassName = "SampleApp.Form1";

        public DesignSession(string projectFolder)
        {
            Surface = new DesignSurface();
            Surface.BeginLoad(typeof(Form));
            var sessionId = new SessionId(Guid.NewGuid());
            Host = DesignerSessionRegistry.Register(sessionId, (IDesignerHost)Surface.GetService(typeof(IDesignerHost)), FormClassName);
            var services = (IServiceContainer)Surface.GetService(typeof(IServiceContainer));
            services.AddService(typeof(DesignerSession), new DesignerSession(sessionId));
            services.AddService(typeof(IDesignToolsClient), new InProcessDesignToolsClient(
                typeof(GetProjectPathsEndpoint).Assembly, typeof(ImageCodeDomSerializer).Assembly));
            services.AddService(typeof(IResourceService), new ProjectResourceService(projectFolder, FormClassName));
        }

        public DesignSurface Surface { get; }

        /// <summary>
        /// The surface's host, naming the designed class as Visual Studio's host does.
        /// </summary>
        public IDesignerHost Host { get; }

        /// <summary>
        /// Where the editors reach the designer's services, as the property grid hands them on.
        /// </summary>
        public IServiceProvider Services => Host.RootComponent.Site;

        /// <summary>
        /// A component created through the designer and placed on the form.
        /// </summary>
        public T Create<T>(string name) where T : Control
        {
            var control = (T)Host.CreateComponent(typeof(T), name);
            ((Control)Host.RootComponent).Controls.Add(control);
            return control;
        }

        /// <summary>
        /// Gives each Torlerel type that a type routing provider maps the editor it names.
        /// </summary>
        public static void ApplyTypeRouting()
        {
            var providers = new Func<string, Type>[]
            {
                new ImageTypeRoutingProvider().GetEditorType,
                new SvgImageTypeRoutingProvider().GetEditorType,
                new DockTypeRoutingProvider().GetEditorType,
                new ContentAlignmentTypeRoutingProvider().GetEditorType,
                new AnchorTypeRoutingProvider().GetEditorType
            };
            foreach (var type in typeof(Torlerel.DockStyle).Assembly.GetTypes())
            {
                foreach (var getEditorType in providers)
                {
                    var editorType = getEditorType(type.FullName);
                    if (editorType != null)
                        TypeDescriptor.AddAttributes(type, new EditorAttribute(editorType, typeof(UITypeEditor)));
                }
            }
        }

        public void Dispose() => Surface.Dispose();
    }
}

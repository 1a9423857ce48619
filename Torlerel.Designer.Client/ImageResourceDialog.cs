/*
 * A modal WinForms dialog that lets the user pick, import, delete or clear an image resource,
 * either as a local resource handled through the VM client or as an entry in one of the project's
 * .resx files. Construction asks the VM client for project paths and the list of resx files, picks
 * an initial resx, applies the starting scope from the current-resource arguments, and then fills
 * the list. In project scope the selected resx is read and rewritten with ResXResourceReader and
 * ResXResourceWriter, and only string values shaped as base64 image data URIs count as images;
 * after each write the sibling .Designer.cs is regenerated with StronglyTypedResourceBuilder.
 * Project-scope reads and writes switch the process working directory to the resx folder and
 * restore it in a finally block. Results reach the caller through SelectedItem, ClearRequested and
 * SelectedProjectResxPath.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using Svg;
using Torlerel.Designer.Protocol;
using Torlerel.Designer.Protocol.Image;

namespace Torlerel.Designer.Client
{
    /// <summary>
    /// Modal picker for an image resource. Callers read SelectedItem, ClearRequested and
    /// SelectedProjectResxPath after it closes with DialogResult.OK.
    /// </summary>
    public class ImageResourceDialog : System.Windows.Forms.Form
    {
        private readonly System.ComponentModel.ITypeDescriptorContext _context;
        /// <summary>
        /// Path of the project's main resources .resx as reported by the VM client;
        /// DeriveResxNamespace treats its folder as the Properties folder and that folder's parent
        /// as the project root.
        /// </summary>
        private string _resourcesResxPath;
        /// <summary>
        /// Form resx path from the VM client, passed to RefreshResxFileList to get the candidate
        /// resx files.
        /// </summary>
        private string _formResxPath;
        /// <summary>
        /// Root namespace from the VM client; DeriveResxNamespace substitutes "Resources" when it
        /// is null.
        /// </summary>
        private string _rootNamespace;
        /// <summary>
        /// Name of the resource currently assigned; when non-empty the dialog starts in project
        /// scope, and the name is used to choose the initial resx and to preselect its list row.
        /// </summary>
        private readonly string _currentResourceName;
        /// <summary>
        /// With no current resource name, true makes the dialog start in local scope and show the
        /// local label text.
        /// </summary>
        private readonly bool _currentHasImageSource;
        private readonly string _currentLocalResourceName;
        /// <summary>
        /// Compared exactly with ResxFileInfo.ResourceClassName to choose the initial combo box
        /// entry before any content search.
        /// </summary>
        private readonly string _currentResourceClassName;
        /// <summary>
        /// Starts as Local to match rbLocal being checked in InitializeComponent; only
        /// OnScopeChanged changes it.
        /// </summary>
        private ResourceScope _currentScope = ResourceScope.Local;
        /// <summary>
        /// Data-URI string of the current image, previewed at startup and again on every scope
        /// change.
        /// </summary>
        private readonly string _currentImageContent;
        /// <summary>
        /// Mirrors the ListView rows in project scope; each row's Tag holds the same ResourceItem
        /// instance.
        /// </summary>
        private List<ResourceItem> _resourceItems = new List<ResourceItem>();
        /// <summary>
        /// Kept index-aligned with cmbProjectResx.Items, so a combo box index selects the matching
        /// file here.
        /// </summary>
        private List<ResxFileInfo> _projectResxFiles = new List<ResxFileInfo>();
        /// <summary>
        /// Supplies project paths, the resx list and local add/delete; LoadProjectPaths
        /// dereferences it during construction, so it must be non-null.
        /// </summary>
        private readonly Torlerel.Designer.Client.Image.ImageEditorVMClient _vmClient;
        /// <summary>
        /// True while the constructor runs so that OnProjectResxSelected, raised when
        /// LoadProjectResxFiles sets SelectedIndex, stores the path without reloading the list
        /// before the scope is known.
        /// </summary>
        private bool _isInitializing = true;
        /// <summary>
        /// Set only by OnProjectResxSelected; every project-scope read, write and designer
        /// regeneration uses this path.
        /// </summary>
        private string _selectedProjectResxPath;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Filter groups for OpenFileDialog: an image-extension group at index 1, then an all-files
        /// group.
        /// </summary>
        private const string ImageFileFilter = "图片文件|*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.ico;*.webp|所有文件|*.*";

        private System.Windows.Forms.Panel localPanel;
        private System.Windows.Forms.RadioButton rbLocal;
        private System.Windows.Forms.RadioButton rbProject;
        private System.Windows.Forms.ComboBox cmbProjectResx;
        private System.Windows.Forms.Label lblCurrentResource;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.PictureBox previewPictureBox;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button btnClear2;
        private System.Windows.Forms.Button btnImport2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel projectPanel;
        private System.Windows.Forms.StatusStrip statusStrip1;

        /// <summary>
        /// Set by a local import, by a double-click, or by OK from the selected row's Tag; stays
        /// null when nothing was chosen.
        /// </summary>
        public ResourceItem SelectedItem { get; private set; }
        public string SelectedProjectResxPath => _selectedProjectResxPath;
        /// <summary>
        /// Set only by the Clear buttons, which also close with OK, so callers check it before
        /// reading SelectedItem.
        /// </summary>
        public bool ClearRequested { get; private set; }

        /// <summary>
        /// The order matters: controls must exist before LoadProjectPaths fills the combo box,
        /// ApplyInitialState sets the scope that decides what is loaded, and the flag is cleared
        /// before the final RefreshResourceList. That final refresh also loads the list when
        /// ApplyInitialState picked no scope.
        /// </summary>
        public ImageResourceDialog(System.ComponentModel.ITypeDescriptorContext context, string currentResourceName = null, bool currentHasImageSource = false, string currentLocalResourceName = null, string currentResourceClassName = null, string currentImageContent = null, Torlerel.Designer.Client.Image.ImageEditorVMClient vmClient = null)
        {
            _context = context;
            _currentResourceName = currentResourceName;
            _currentHasImageSource = currentHasImageSource;
            _currentLocalResourceName = currentLocalResourceName;
            _currentResourceClassName = currentResourceClassName;
            _currentImageContent = currentImageContent;
            _vmClient = vmClient;

            InitializeComponent();
            LoadProjectPaths();
            ApplyInitialState();
            _isInitializing = false;
            RefreshResourceList();
        }

        /// <summary>
        /// Appends a timestamped line to a fixed log file, but only when DesignerLogSwitch.Enabled
        /// is set; any I/O exception is swallowed so logging never interrupts the dialog.
        /// </summary>
        private static void LogClient(string message)
        {
            if (!DesignerLogSwitch.Enabled) return;
            try
            {
                string file = @"D:\ImageEditor_Client_V2.txt";
                string ts = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                string line = "[" + ts + "] [CLIENT-DLG] " + message + "\r\n";
                System.IO.File.AppendAllText(file, line);
            }
            catch { }
        }

        /// <summary>
        /// Must run before LoadProjectResxFiles, because the form resx path fetched here is what
        /// that method sends to the VM client.
        /// </summary>
        private void LoadProjectPaths()
        {
            LogClient("LoadProjectPaths: START");
            var resp = _vmClient.RefreshProjectPaths();
            // The null-conditional reads leave all three paths null when the client returns no
            // response; later checks then fall back to defaults or skip work.
            _resourcesResxPath = resp?.ResourcesResx;
            _formResxPath = resp?.FormResx;
            _rootNamespace = resp?.RootNamespace;
            LogClient("LoadProjectPaths(VM): ResourcesResx=" + _resourcesResxPath + ", FormResx=" + _formResxPath + ", RootNamespace=" + _rootNamespace);
            LoadProjectResxFiles();
        }

        private void LoadProjectResxFiles()
        {
            LogClient("LoadProjectResxFiles: START");
            var resp = _vmClient.RefreshResxFileList(_formResxPath);
            // Clearing and refilling both lists together keeps combo box index i pointing at
            // _projectResxFiles[i].
            _projectResxFiles.Clear();
            if (resp?.Files != null)
            {
                _projectResxFiles.AddRange(resp.Files);
            }

            cmbProjectResx.Items.Clear();
            foreach (var f in _projectResxFiles)
            {
                cmbProjectResx.Items.Add(f.DisplayName);
            }
            LogClient(string.Format("LoadProjectResxFiles: {0} files loaded", _projectResxFiles.Count));

            // Match current resource's resx file by ResourceClassName index,
            // falling back to content-based search, then default to first
            int idx = FindResxIndexByClassName(_currentResourceClassName);
            if (idx < 0) idx = FindResxIndexForResource(_currentResourceName);
            if (idx < 0 && _projectResxFiles.Count > 0) idx = 0;
            // The bounds check covers an empty file list, where idx stays -1. Setting
            // SelectedIndex raises OnProjectResxSelected, which is what stores
            // _selectedProjectResxPath. Example: three files, no class-name match, resource key
            // found in the second file, so idx is 1.
            if (idx >= 0 && idx < cmbProjectResx.Items.Count)
            {
                cmbProjectResx.SelectedIndex = idx;
                LogClient(string.Format("LoadProjectResxFiles: selected index={0}", idx));
            }
        }

        /// <summary>
        /// Returns the index of the first file whose ResourceClassName equals className, compared
        /// case-sensitively; returns -1 for empty input or no match.
        /// </summary>
        private int FindResxIndexByClassName(string className)
        {
            if (string.IsNullOrEmpty(className)) return -1;
            for (int i = 0; i < _projectResxFiles.Count; i++)
            {
                if (_projectResxFiles[i].ResourceClassName == className)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Opens each existing resx in list order and returns the index of the first one containing
        /// a key equal to resourceName, ignoring case. Files that fail to read are skipped by the
        /// empty catch, so -1 means no readable file had the key. Unlike the project-scope methods,
        /// this one does not change the working directory.
        /// </summary>
        private int FindResxIndexForResource(string resourceName)
        {
            if (string.IsNullOrEmpty(resourceName)) return -1;
            for (int i = 0; i < _projectResxFiles.Count; i++)
            {
                string path = _projectResxFiles[i].Path;
                if (!System.IO.File.Exists(path)) continue;
                try
                {
                    using (var reader = new ResXResourceReader(path))
                    {
                        reader.UseResXDataNodes = false;
                        foreach (DictionaryEntry entry in reader)
                        {
                            if (string.Equals(entry.Key?.ToString(), resourceName, StringComparison.OrdinalIgnoreCase))
                            {
                                LogClient(string.Format("FindResxIndexForResource: found '{0}' in {1}, index={2}", resourceName, path, i));
                                return i;
                            }
                        }
                    }
                }
                catch { }
            }
            return -1;
        }

        /// <summary>
        /// A current resource name takes priority over a local image. When neither is set, the
        /// scope keeps its default Local and the label keeps its designer text.
        /// </summary>
        private void ApplyInitialState()
        {
            // Preview current image for visual feedback (always runs first)
            if (!string.IsNullOrEmpty(_currentImageContent))
            {
                PreviewImageContent(_currentImageContent);
                LogClient(string.Format("ApplyInitialState: previewing current image ({0} chars)", _currentImageContent.Length));
            }

            // Select the appropriate radio button based on current resource source
            if (!string.IsNullOrEmpty(_currentResourceName))
            {
                // Checking rbProject raises OnRbProjectCheckedChanged, which also calls
                // OnScopeChanged, so the scope switch and the list refresh can run twice here.
                rbProject.Checked = true;
                OnScopeChanged(ResourceScope.Project);
            }
            else if (_currentHasImageSource)
            {
                // rbLocal is already checked from InitializeComponent, so setting it again raises
                // no CheckedChanged; the explicit OnScopeChanged call is what applies local scope.
                rbLocal.Checked = true;
                OnScopeChanged(ResourceScope.Local);
                if (!string.IsNullOrEmpty(_currentLocalResourceName))
                {
                    lblCurrentResource.Text = "当前资源: " + _currentLocalResourceName;
                }
                else
                {
                    lblCurrentResource.Text = "当前资源: (未保存的本地资源)";
                }
            }
        }

        /// <summary>
        /// Enables only the panel for the active scope, resets the preview to the current image or
        /// clears it, and reloads the list for the new scope. Any preview of a list row is replaced
        /// here.
        /// </summary>
        private void OnScopeChanged(ResourceScope scope)
        {
            _currentScope = scope;
            bool isLocal = scope == ResourceScope.Local;
            localPanel.Enabled = isLocal;
            projectPanel.Enabled = !isLocal;
            // Preview current image when switching scopes if available
            if (isLocal)
            {
                if (!string.IsNullOrEmpty(_currentImageContent)) PreviewImageContent(_currentImageContent);
                else ClearPreview();
            }
            else
            {
                if (!string.IsNullOrEmpty(_currentImageContent)) PreviewImageContent(_currentImageContent);
                else ClearPreview();
            }
            RefreshResourceList();
        }

        /// <summary>
        /// CheckedChanged fires on both the button being checked and the one being unchecked;
        /// testing Checked lets only the newly checked button switch scope.
        /// </summary>
        private void OnRbLocalCheckedChanged(object sender, EventArgs e)
        {
            if (rbLocal.Checked) OnScopeChanged(ResourceScope.Local);
        }

        private void OnRbProjectCheckedChanged(object sender, EventArgs e)
        {
            if (rbProject.Checked) OnScopeChanged(ResourceScope.Project);
        }

        /// <summary>
        /// Stores the chosen path even during construction; the list is reloaded only after
        /// construction and only in project scope, because the local list does not depend on the
        /// resx.
        /// </summary>
        private void OnProjectResxSelected(object sender, EventArgs e)
        {
            if (cmbProjectResx.SelectedIndex >= 0 && cmbProjectResx.SelectedIndex < _projectResxFiles.Count)
            {
                _selectedProjectResxPath = _projectResxFiles[cmbProjectResx.SelectedIndex].Path;
                if (!_isInitializing && _currentScope == ResourceScope.Project)
                    RefreshResourceList();
            }
        }

        private void RefreshResourceList()
        {
            if (_currentScope == ResourceScope.Local)
                RefreshLocal();
            else
                RefreshProject();
        }

        /// <summary>
        /// Local scope shows no rows, since local resources live behind the VM client, so this only
        /// empties the cached items and the ListView.
        /// </summary>
        private void RefreshLocal()
        {
            LogClient("RefreshLocal: clearing listView (local mode, no items to display)");
            _resourceItems.Clear();
            listView.Items.Clear();
        }

        /// <summary>
        /// Rebuilds the list from the selected resx. Only string values accepted by
        /// IsBase64ImageContent become rows, so binary bitmaps, plain strings and SVG data URIs are
        /// not listed. An unset or missing path leaves the list empty.
        /// </summary>
        private void RefreshProject()
        {
            _resourceItems.Clear();
            listView.Items.Clear();

            if (string.IsNullOrEmpty(_selectedProjectResxPath) || !File.Exists(_selectedProjectResxPath))
            {
                LogClient("RefreshProject: no valid resx path");
                return;
            }

            try
            {
                // The working directory is switched to the resx folder so relative file references
                // inside the resx resolve while it is read, and it is restored in finally even
                // when reading throws. The other project-scope methods use the same pattern.
                string resxDir = System.IO.Path.GetDirectoryName(_selectedProjectResxPath);
                string savedCwd = System.IO.Directory.GetCurrentDirectory();
                System.IO.Directory.SetCurrentDirectory(resxDir);
                try
                {
                    using (var reader = new ResXResourceReader(_selectedProjectResxPath))
                    {
                        reader.UseResXDataNodes = false;
                        foreach (DictionaryEntry entry in reader)
                        {
                            if (entry.Value is string && IsBase64ImageContent((string)entry.Value))
                            {
                                // A null key is listed as "unknown".
                                string name = entry.Key?.ToString() ?? "unknown";
                                var item = new ResourceItem
                                {
                                    ResourceName = name,
                                    DisplayName = name,
                                    Scope = ResourceScope.Project
                                };
                                _resourceItems.Add(item);

                                // The row text is the resource key; the delete and preview
                                // handlers read it back through SelectedItems[0].Text.
                                var lvi = new ListViewItem(name);
                                lvi.Tag = item;
                                listView.Items.Add(lvi);
                            }
                        }
                    }
                }
                finally
                {
                    System.IO.Directory.SetCurrentDirectory(savedCwd);
                }
                LogClient(string.Format("RefreshProject: {0} image items loaded", _resourceItems.Count));
            }
            catch (Exception ex)
            {
                // A read failure is only logged and keeps any rows added before the error; the
                // selection step below still runs.
                LogClient("RefreshProject ERROR: " + ex.Message);
            }

            // Select current resource if available
            if (!string.IsNullOrEmpty(_currentResourceName))
            {
                // The comparison with the row text is exact and case-sensitive, while the resx
                // lookups elsewhere ignore case. Selecting a row raises
                // ListView_SelectedIndexChanged, which loads its preview.
                for (int i = 0; i < listView.Items.Count; i++)
                {
                    if (listView.Items[i].Text == _currentResourceName)
                    {
                        listView.Items[i].Selected = true;
                        listView.EnsureVisible(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Both Import buttons use this handler. The key is the file name without extension,
        /// normalized, so "my icon.png" becomes "my_icon". The scope at click time decides between
        /// local and project handling.
        /// </summary>
        private void BtnImport_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Title = "选择图片文件";
                dlg.Filter = ImageFileFilter;
                dlg.FilterIndex = 1;
                dlg.Multiselect = false;

                if (dlg.ShowDialog(this) != DialogResult.OK) return;

                string filePath = dlg.FileName;
                string resourceName = Path.GetFileNameWithoutExtension(filePath);
                resourceName = NormalizeResourceName(resourceName);

                if (_currentScope == ResourceScope.Local)
                {
                    AddLocalResourceFile(resourceName, filePath);
                }
                else
                {
                    AddProjectResourceFile(resourceName, filePath);
                }
            }
        }

        private void AddLocalResourceFile(string resourceName, string filePath)
        {
            try
            {
                // The file is encoded before the VM client is called, so an unreadable file throws
                // before anything is added.
                string imageContent = EncodeFileToBase64(filePath);
                _vmClient.AddLocalResource(resourceName, filePath);

                PreviewImageContent(imageContent);
                SelectedItem = new ResourceItem
                {
                    ResourceName = resourceName,
                    DisplayName = resourceName,
                    Scope = ResourceScope.Local
                };
                lblCurrentResource.Text = "当前资源: " + resourceName;
                // A successful local import closes the dialog at once with OK and a SelectedItem
                // naming the new resource. Any failure is logged only, and the dialog stays open.
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
                LogClient("AddLocalResourceFile: " + resourceName + " added");
            }
            catch (Exception ex)
            {
                LogClient("AddLocalResourceFile ERROR: " + ex.Message);
            }
        }

        /// <summary>
        /// Read-modify-write of the whole resx: every entry is read as a node, the new value is
        /// added or replaces an existing key that matches ignoring case, and the file is rewritten.
        /// The designer class is then regenerated and the list reloaded.
        /// </summary>
        private void AddProjectResourceFile(string resourceName, string filePath)
        {
            if (string.IsNullOrEmpty(_selectedProjectResxPath) || !File.Exists(_selectedProjectResxPath))
            {
                LogClient("AddProjectResourceFile: no valid resx path");
                return;
            }

            try
            {
                // Encoding first means an unreadable image aborts before the resx is opened or
                // rewritten.
                string imageContent = EncodeFileToBase64(filePath);

                string resxDir = System.IO.Path.GetDirectoryName(_selectedProjectResxPath);
                string savedCwd = System.IO.Directory.GetCurrentDirectory();
                System.IO.Directory.SetCurrentDirectory(resxDir);
                try
                {
                    // Read all existing entries
                    var allEntries = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    using (var reader = new ResXResourceReader(_selectedProjectResxPath))
                    {
                        // With data nodes on, existing entries are handed back to the writer as
                        // ResXDataNode objects instead of deserialized values.
                        reader.UseResXDataNodes = true;
                        foreach (DictionaryEntry entry in reader)
                        {
                            var key = entry.Key as string;
                            if (key != null)
                                allEntries[key] = entry.Value;
                        }
                    }

                    // Add new entry
                    allEntries[resourceName] = imageContent;

                    // Write back
                    using (var writer = new ResXResourceWriter(_selectedProjectResxPath))
                    {
                        foreach (var kvp in allEntries)
                        {
                            // Existing entries are already nodes; only the newly added string has
                            // to be wrapped in a ResXDataNode under its key.
                            writer.AddResource(kvp.Value as ResXDataNode ?? new ResXDataNode(kvp.Key, kvp.Value));
                        }
                    }
                }
                finally
                {
                    System.IO.Directory.SetCurrentDirectory(savedCwd);
                }

                // Regenerate .Designer.cs
                RegenerateResourcesDesigner();

                // Refresh list
                RefreshResourceList();
                LogClient("AddProjectResourceFile: " + resourceName + " added to " + _selectedProjectResxPath);
            }
            catch (Exception ex)
            {
                // Errors from encoding, reading, writing or regeneration all end here and are only
                // logged. A regeneration failure happens after the resx has already been written.
                LogClient("AddProjectResourceFile ERROR: " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the strongly typed class beside the selected resx. The class name is the resx
        /// file name without extension, and the output is that name plus ".Designer.cs" in the same
        /// folder; for example "Resources.resx" gives class Resources in "Resources.Designer.cs".
        /// Each step logs its exception and rethrows it to the caller's catch.
        /// </summary>
        private void RegenerateResourcesDesigner()
        {
            LogClient("=== RegenerateResourcesDesigner START ===");
            // A null or missing path returns quietly, so the callers' success logs still run.
            if (_selectedProjectResxPath == null)
            {
                LogClient("ERROR: _selectedProjectResxPath is null");
                return;
            }
            if (!System.IO.File.Exists(_selectedProjectResxPath))
            {
                LogClient("ERROR: file not found: " + _selectedProjectResxPath);
                return;
            }

            string resxDir = System.IO.Path.GetDirectoryName(_selectedProjectResxPath);
            string className = System.IO.Path.GetFileNameWithoutExtension(_selectedProjectResxPath);
            string designerPath = System.IO.Path.Combine(resxDir, className + ".Designer.cs");
            LogClient(string.Format("resxPath={0}, className={1}, designerPath={2}, exists={3}",
                _selectedProjectResxPath, className, designerPath, System.IO.File.Exists(designerPath)));

            // Robust namespace derivation
            string ns = DeriveResxNamespace(resxDir, designerPath);
            LogClient("derived namespace=" + ns);

            // Save/restore CWD so relative file refs resolve
            string savedCwd = System.IO.Directory.GetCurrentDirectory();
            LogClient("Saved CWD: " + savedCwd + ", switching to resx dir: " + resxDir);
            // The working directory must point at the resx folder while the builder runs, so
            // relative file references in the resx resolve; the finally block restores it.
            System.IO.Directory.SetCurrentDirectory(resxDir);
            try
            {
                // Step 1: Read all resources from resx
                LogClient("Step1: Reading all resource names from resx...");
                // Step 1 only collects names for logging; the builder in Step 2 reads the resx
                // file again by itself.
                List<string> resourceNames = new List<string>();
                try
                {
                    using (var reader = new ResXResourceReader(_selectedProjectResxPath))
                    {
                        reader.UseResXDataNodes = true;
                        foreach (DictionaryEntry entry in reader)
                        {
                            var node = entry.Value as ResXDataNode;
                            if (node != null)
                            {
                                resourceNames.Add(node.Name);
                                LogClient("  Found resx entry: name=" + node.Name + ", typeName=" + (node.GetValueTypeName((AssemblyName[])null) ?? "(null)"));
                            }
                        }
                    }
                }
                catch (Exception exRead)
                {
                    LogClient("Step1 ERROR reading resx: " + exRead.GetType().Name + ": " + exRead.Message);
                    throw;
                }
                LogClient(string.Format("Step1 done: {0} resources found", resourceNames.Count));

                // Step 2: Build code model
                LogClient("Step2: StronglyTypedResourceBuilder.Create, ns=" + ns + ", className=" + className);
                string[] unmatchedNames;
                System.CodeDom.CodeCompileUnit compileUnit;
                try
                {
                    // The last boolean asks the builder for an internal class. Resource names that
                    // cannot become valid property names are returned in unmatchedNames and get no
                    // property.
                    compileUnit = System.Resources.Tools.StronglyTypedResourceBuilder.Create(
                        _selectedProjectResxPath, className, ns,
                        new Microsoft.CSharp.CSharpCodeProvider(), true, out unmatchedNames);
                }
                catch (Exception exBuild)
                {
                    LogClient("Step2 StronglyTypedResourceBuilder.Create ERROR: " + exBuild.GetType().Name + ": " + exBuild.Message + "\r\n" + exBuild.StackTrace);
                    throw;
                }
                LogClient(string.Format("Step2 done: unmatchedCount={0}", unmatchedNames != null ? unmatchedNames.Length : 0));
                // Unmatched names are logged only; generation goes on without them.
                if (unmatchedNames != null && unmatchedNames.Length != 0)
                {
                    foreach (string unmatched in unmatchedNames)
                        LogClient("  Unmatched resource: " + unmatched);
                }

                // Step 3: Generate code
                LogClient("Step3: GenerateCodeFromCompileUnit...");
                using (var sw = new System.IO.StringWriter())
                {
                    // BracingStyle "C" puts opening braces on their own lines in the generated
                    // file.
                    var opts = new System.CodeDom.Compiler.CodeGeneratorOptions { BracingStyle = "C" };
                    try
                    {
                        new Microsoft.CSharp.CSharpCodeProvider().GenerateCodeFromCompileUnit(compileUnit, sw, opts);
                    }
                    catch (Exception exGen)
                    {
                        LogClient("Step3 GenerateCode ERROR: " + exGen.GetType().Name + ": " + exGen.Message + "\r\n" + exGen.StackTrace);
                        throw;
                    }
                    string generatedCode = sw.ToString();
                    LogClient(string.Format("Step3 done: generated code length={0}", generatedCode.Length));

                    // Step 4: Write to file
                    LogClient("Step4: Writing to file...");
                    try
                    {
                        // Replaces any existing designer file with the newly generated text.
                        System.IO.File.WriteAllText(designerPath, generatedCode);
                    }
                    catch (Exception exWrite)
                    {
                        LogClient("Step4 File.WriteAllText ERROR: " + exWrite.GetType().Name + ": " + exWrite.Message + "\r\n" + exWrite.StackTrace);
                        throw;
                    }
                    LogClient("Step4 done: written to " + designerPath);
                }
            }
            finally
            {
                System.IO.Directory.SetCurrentDirectory(savedCwd);
                LogClient("Restored CWD to: " + savedCwd);
            }
        }

        /// <summary>
        /// Reads the selected row's value from the resx again by its key and previews it. If no
        /// image value is found, the previous preview stays on screen.
        /// </summary>
        private void ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView.SelectedItems.Count == 0) return;
            string name = listView.SelectedItems[0].Text;

            // Load image content for preview
            string imageContent = GetProjectImageContent(name);
            if (!string.IsNullOrEmpty(imageContent))
            {
                PreviewImageContent(imageContent);
            }
        }

        /// <summary>
        /// A double-click accepts the selected row at once; its Tag is the ResourceItem created in
        /// RefreshProject.
        /// </summary>
        private void OnListViewMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (listView.SelectedItems.Count > 0)
            {
                var item = (ResourceItem)listView.SelectedItems[0].Tag;
                SelectedItem = item;
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Returns the first value whose key matches ignoring case and that passes
        /// IsBase64ImageContent. Returns null when the path is unset, the file is missing, nothing
        /// matches or reading throws.
        /// </summary>
        private string GetProjectImageContent(string resourceName)
        {
            if (string.IsNullOrEmpty(_selectedProjectResxPath) || !File.Exists(_selectedProjectResxPath))
                return null;

            try
            {
                string resxDir = System.IO.Path.GetDirectoryName(_selectedProjectResxPath);
                string savedCwd = System.IO.Directory.GetCurrentDirectory();
                System.IO.Directory.SetCurrentDirectory(resxDir);
                try
                {
                    using (var reader = new ResXResourceReader(_selectedProjectResxPath))
                    {
                        reader.UseResXDataNodes = false;
                        foreach (DictionaryEntry entry in reader)
                        {
                            if (string.Equals(entry.Key?.ToString(), resourceName, StringComparison.OrdinalIgnoreCase))
                            {
                                string content = entry.Value as string;
                                if (content != null && IsBase64ImageContent(content))
                                {
                                    return content;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    System.IO.Directory.SetCurrentDirectory(savedCwd);
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Decodes a data-URI string and shows the image. Empty input, invalid base64, zero bytes,
        /// an undecodable image or any exception all end in ClearPreview.
        /// </summary>
        private void PreviewImageContent(string imageContent)
        {
            LogClient(string.Format("PreviewImageContent: length={0}", imageContent?.Length ?? 0));
            if (string.IsNullOrEmpty(imageContent))
            {
                ClearPreview();
                return;
            }
            try
            {
                byte[] imageBytes = DecodeBase64ToBytes(imageContent);
                if (imageBytes == null || imageBytes.Length == 0)
                {
                    ClearPreview();
                    return;
                }
                Bitmap bitmap = CreateBitmapFromBytes(imageBytes);
                if (bitmap != null)
                {
                    // The old bitmap is disposed only after the new one has been created, so a
                    // failed decode keeps it until ClearPreview runs.
                    previewPictureBox.Image?.Dispose();
                    previewPictureBox.Image = bitmap;
                    LogClient("PreviewImageContent: preview updated");
                }
                else
                {
                    ClearPreview();
                }
            }
            catch (Exception ex)
            {
                LogClient("PreviewImageContent ERROR: " + ex.Message);
                ClearPreview();
            }
        }

        /// <summary>
        /// Returns null instead of throwing when GDI+ cannot decode the bytes, so callers only need
        /// a null check.
        /// </summary>
        private static Bitmap CreateBitmapFromBytes(byte[] imageBytes)
        {
            // Try GDI+ decoder (PNG, JPG, BMP, GIF)
            try
            {
                // The stream must stay open for the lifetime of the bitmap
                var ms = new MemoryStream(imageBytes);
                return new Bitmap(ms);
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Disposes the bitmap on display before clearing the reference; OnFormClosed also calls
        /// this so the image is released when the dialog closes.
        /// </summary>
        private void ClearPreview()
        {
            previewPictureBox.Image?.Dispose();
            previewPictureBox.Image = null;
        }

        /// <summary>
        /// Deletes the selected row's resource in the active scope and then reloads the list; the
        /// row text is the key.
        /// </summary>
        private void OnBtnDeleteClick(object sender, EventArgs e)
        {
            if (listView.SelectedItems.Count == 0) return;
            string resourceName = listView.SelectedItems[0].Text;

            if (_currentScope == ResourceScope.Local)
            {
                _vmClient.DeleteLocalResource(resourceName);
            }
            else
            {
                DeleteProjectResourceFile(resourceName);
            }
            RefreshResourceList();
        }

        /// <summary>
        /// Rewrites the resx without any key that equals resourceName ignoring case, then
        /// regenerates the designer class. If the key is absent, the same entries are written back.
        /// Errors are only logged.
        /// </summary>
        private void DeleteProjectResourceFile(string resourceName)
        {
            if (string.IsNullOrEmpty(_selectedProjectResxPath) || !File.Exists(_selectedProjectResxPath))
                return;

            try
            {
                string resxDir = System.IO.Path.GetDirectoryName(_selectedProjectResxPath);
                string savedCwd = System.IO.Directory.GetCurrentDirectory();
                System.IO.Directory.SetCurrentDirectory(resxDir);
                try
                {
                    // Read all entries except the one to delete
                    var allEntries = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    using (var reader = new ResXResourceReader(_selectedProjectResxPath))
                    {
                        reader.UseResXDataNodes = true;
                        foreach (DictionaryEntry entry in reader)
                        {
                            var key = entry.Key as string;
                            if (key != null && !string.Equals(key, resourceName, StringComparison.OrdinalIgnoreCase))
                                allEntries[key] = entry.Value;
                        }
                    }

                    // Remove and write back
                    using (var writer = new ResXResourceWriter(_selectedProjectResxPath))
                    {
                        foreach (var kvp in allEntries)
                        {
                            writer.AddResource(kvp.Value as ResXDataNode ?? new ResXDataNode(kvp.Key, kvp.Value));
                        }
                    }
                }
                finally
                {
                    System.IO.Directory.SetCurrentDirectory(savedCwd);
                }

                RegenerateResourcesDesigner();
                LogClient("DeleteProjectResourceFile: " + resourceName + " removed");
            }
            catch (Exception ex)
            {
                LogClient("DeleteProjectResourceFile ERROR: " + ex.Message);
            }
        }

        /// <summary>
        /// Closes with OK while SelectedItem keeps whatever value it had; ClearRequested is what
        /// tells the caller to remove the image.
        /// </summary>
        private void OnBtnClearClick(object sender, EventArgs e)
        {
            ClearRequested = true;
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// btnOK.DialogResult closes the dialog with OK after this runs. In project scope a
        /// selected row replaces any earlier SelectedItem, and with no row selected the earlier
        /// value is kept. In local scope an existing SelectedItem is never replaced.
        /// </summary>
        private void OnBtnOKClick(object sender, EventArgs e)
        {
            // Ensure selection is captured before closing
            if (_currentScope == ResourceScope.Project)
            {
                if (listView.SelectedItems.Count > 0)
                {
                    var item = (ResourceItem)listView.SelectedItems[0].Tag;
                    SelectedItem = item;
                }
            }
            else if (SelectedItem == null && listView.SelectedItems.Count > 0)
            {
                SelectedItem = (ResourceItem)listView.SelectedItems[0].Tag;
            }
            LogClient("OnBtnOKClick: SelectedItem=" + (SelectedItem?.ResourceName));
        }

        /// <summary>
        /// Turns a file name into a resource key. Every character that is not a letter or digit
        /// becomes '_'. If the first character is then not a letter or '_', "_" is prepended, e.g.
        /// "my icon" becomes "my_icon" and "2x-logo" becomes "_2x_logo". Empty input gives "_".
        /// </summary>
        private static string NormalizeResourceName(string name)
        {
            if (string.IsNullOrEmpty(name)) return "_";
            char[] chars = name.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (i == 0)
                {
                    if (!char.IsLetterOrDigit(chars[i]))
                        chars[i] = '_';
                }
                else
                {
                    if (!char.IsLetterOrDigit(chars[i]))
                        chars[i] = '_';
                }
            }
            // Ensure first char is not a digit
            if (!char.IsLetter(chars[0]) && chars[0] != '_')
            {
                return "_" + new string(chars);
            }
            return new string(chars);
        }

        /// <summary>
        /// Clearing before the base call disposes the preview bitmap however the dialog was closed.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            ClearPreview();
            base.OnFormClosed(e);
        }

        // ========== Base64 / Resources helpers ==========
        private static bool IsBase64ImageContent(string content)
        {
            if (string.IsNullOrEmpty(content)) return false;
            if (content.StartsWith("Mufiydata:image/svg+xml;", StringComparison.OrdinalIgnoreCase)) return false;
            return content.StartsWith("Mufiydata:image/", StringComparison.OrdinalIgnoreCase)
                && content.IndexOf(";base64,", StringComparison.OrdinalIgnoreCase) > 0;
        }

        /// <summary>
        /// Builds the data-URI string stored in the resx. The MIME type comes from the lowercase
        /// extension; any other extension, including .ico and .webp from the file filter, is
        /// labeled image/png, while the bytes are stored exactly as read.
        /// </summary>
        private static string EncodeFileToBase64(string filePath)
        {
            byte[] bytes = System.IO.File.ReadAllBytes(filePath);
            string extension = System.IO.Path.GetExtension(filePath).ToLowerInvariant();
            string mimeType = extension switch
            {
                ".png" => "image/png",
                ".jpg" or ".jpeg" => "image/jpeg",
                ".bmp" => "image/bmp",
                ".gif" => "image/gif",
                _ => "image/png"
            };
            string base64 = Convert.ToBase64String(bytes);
            return "Mufiydata:" + mimeType + ";base64," + base64;
        }

        /// <summary>
        /// With the prefix present, everything up to and including the first comma is dropped, so
        /// the text after ";base64," is decoded; without the prefix, the whole string is treated as
        /// base64. Four base64 characters decode to three bytes. A missing comma or invalid base64
        /// returns null.
        /// </summary>
        private static byte[] DecodeBase64ToBytes(string dataUri)
        {
            if (string.IsNullOrEmpty(dataUri)) return null;
            try
            {
                string base64Data = dataUri;
                if (dataUri.StartsWith("Mufiydata:", StringComparison.OrdinalIgnoreCase))
                {
                    int commaIndex = dataUri.IndexOf(',');
                    if (commaIndex < 0) return null;
                    base64Data = dataUri.Substring(commaIndex + 1);
                }
                return Convert.FromBase64String(base64Data);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Picks a namespace in three tiers: the first namespace declaration in an existing
        /// designer file, then a namespace built from the resx folder relative to the project, then
        /// the root namespace plus ".Properties".
        /// </summary>
        private string DeriveResxNamespace(string resxDir, string designerPath)
        {
            LogClient("DeriveResxNamespace: resxDir=" + resxDir + ", designerPath=" + designerPath);

            // Try 1: read from existing Designer.cs
            if (System.IO.File.Exists(designerPath))
            {
                try
                {
                    // The regex takes the first "namespace" word followed by a dotted identifier
                    // anywhere in the file.
                    string content = System.IO.File.ReadAllText(designerPath);
                    var match = System.Text.RegularExpressions.Regex.Match(
                        content, @"namespace\s+([\w.]+)");
                    if (match.Success)
                    {
                        string ns = match.Groups[1].Value;
                        LogClient("DeriveResxNamespace: found namespace from Designer.cs: " + ns);
                        return ns;
                    }
                }
                catch (Exception ex)
                {
                    LogClient("DeriveResxNamespace: error reading Designer.cs: " + ex.Message);
                }
            }

            // Try 2: derive from resx path relative to project root
            string rootNs = _rootNamespace ?? "Resources";
            // The path tier needs both the main resources path and a selected path; without either
            // it goes straight to the fallback.
            if (!string.IsNullOrEmpty(_resourcesResxPath) && !string.IsNullOrEmpty(_selectedProjectResxPath))
            {
                string projectDir = System.IO.Path.GetDirectoryName(_resourcesResxPath);
                // A resx in the same folder as the main resources file gets the Properties
                // namespace, e.g. root "App" gives "App.Properties".
                if (string.Equals(resxDir, projectDir, StringComparison.OrdinalIgnoreCase))
                {
                    // resx is in Properties/ dir -> namespace is {RootNs}.Properties
                    string nsFromPath = rootNs + ".Properties";
                    LogClient("DeriveResxNamespace: resx is in Properties dir, namespace=" + nsFromPath);
                    return nsFromPath;
                }

                // For resx in subdirectories (e.g. Forms/MainForm.zh-CN.resx),
                // derive namespace from the first subdirectory under the project root
                string projectRoot = System.IO.Path.GetDirectoryName(projectDir); // parent of Properties/
                // A resx under the project root uses its relative folder path with separators
                // turned into dots. Example: root namespace "App" and a resx in the root's
                // Forms\Sub folder give "App.Forms.Sub"; a resx directly in the root gives "App".
                if (resxDir.StartsWith(projectRoot, StringComparison.OrdinalIgnoreCase))
                {
                    string relative = resxDir.Substring(projectRoot.Length)
                        .TrimStart(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
                    string nsFromPath = rootNs;
                    if (!string.IsNullOrEmpty(relative))
                        nsFromPath = rootNs + "." + relative.Replace(System.IO.Path.DirectorySeparatorChar, '.').Replace(System.IO.Path.AltDirectorySeparatorChar, '.');
                    LogClient("DeriveResxNamespace: derived from project root, namespace=" + nsFromPath);
                    return nsFromPath;
                }
            }

            // Fallback
            string fallback = rootNs + ".Properties";
            // Reached when no designer namespace was found, a path is missing, or the resx lies
            // outside the project root.
            LogClient("DeriveResxNamespace: using fallback namespace=" + fallback);
            return fallback;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Local-scope controls sit in localPanel and project-scope controls in projectPanel, both
        /// inside groupBox1. projectPanel starts disabled and rbLocal starts checked, matching the
        /// initial Local scope. Both Import buttons share BtnImport_Click and both Clear buttons
        /// share OnBtnClearClick. btnOK and btnCancel carry DialogResult values, so they close the
        /// dialog without extra code.
        /// </summary>
        private void InitializeComponent()
        {
            localPanel = new Panel();
            btnClear2 = new Button();
            btnImport2 = new Button();
            lblCurrentResource = new Label();
            rbLocal = new RadioButton();
            rbProject = new RadioButton();
            cmbProjectResx = new ComboBox();
            listView = new ListView();
            columnHeader1 = new ColumnHeader();
            previewPictureBox = new PictureBox();
            btnImport = new Button();
            btnDelete = new Button();
            btnClear = new Button();
            btnOK = new Button();
            btnCancel = new Button();
            groupBox1 = new GroupBox();
            projectPanel = new Panel();
            statusStrip1 = new StatusStrip();
            localPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)previewPictureBox).BeginInit();
            groupBox1.SuspendLayout();
            projectPanel.SuspendLayout();
            SuspendLayout();

            // ===== localPanel =====
            localPanel.Controls.Add(btnClear2);
            localPanel.Controls.Add(btnImport2);
            localPanel.Controls.Add(lblCurrentResource);
            localPanel.Location = new Point(6, 46);
            localPanel.Name = "localPanel";
            localPanel.Size = new Size(387, 70);
            localPanel.TabIndex = 0;

            // btnClear2
            btnClear2.Location = new Point(292, 33);
            btnClear2.Name = "btnClear2";
            btnClear2.Size = new Size(90, 30);
            btnClear2.TabIndex = 8;
            btnClear2.Text = "清除";
            btnClear2.Click += OnBtnClearClick;

            // btnImport2
            btnImport2.Location = new Point(16, 33);
            btnImport2.Name = "btnImport2";
            btnImport2.Size = new Size(110, 30);
            btnImport2.TabIndex = 7;
            btnImport2.Text = "导入资源...";
            btnImport2.Click += BtnImport_Click;

            // lblCurrentResource
            lblCurrentResource.AutoEllipsis = true;
            lblCurrentResource.Font = new Font("Microsoft YaHei UI", 9F, FontStyle.Bold);
            lblCurrentResource.ForeColor = Color.FromArgb(0, 102, 204);
            lblCurrentResource.Location = new Point(16, 4);
            lblCurrentResource.Name = "lblCurrentResource";
            lblCurrentResource.Size = new Size(366, 20);
            lblCurrentResource.TabIndex = 1;
            lblCurrentResource.Text = "当前资源: (none)";
            lblCurrentResource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // === RadioButtons ===
            rbLocal.Checked = true;
            rbLocal.Location = new Point(6, 22);
            rbLocal.Name = "rbLocal";
            rbLocal.Size = new Size(200, 22);
            rbLocal.TabIndex = 0;
            rbLocal.TabStop = true;
            rbLocal.Text = "本地资源";
            rbLocal.CheckedChanged += OnRbLocalCheckedChanged;

            rbProject.Location = new Point(6, 130);
            rbProject.Name = "rbProject";
            rbProject.Size = new Size(130, 22);
            rbProject.TabIndex = 1;
            rbProject.Text = "项目资源";
            rbProject.CheckedChanged += OnRbProjectCheckedChanged;

            // === cmbProjectResx ===
            cmbProjectResx.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbProjectResx.Location = new Point(16, 8);
            cmbProjectResx.Name = "cmbProjectResx";
            cmbProjectResx.Size = new Size(366, 20);
            cmbProjectResx.TabIndex = 3;
            cmbProjectResx.SelectedIndexChanged += OnProjectResxSelected;

            // === listView ===
            listView.Columns.AddRange(new ColumnHeader[] { columnHeader1 });
            listView.FullRowSelect = true;
            listView.HideSelection = false;
            listView.Location = new Point(16, 39);
            listView.MultiSelect = false;
            listView.Name = "listView";
            listView.Size = new Size(366, 208);
            listView.TabIndex = 2;
            listView.UseCompatibleStateImageBehavior = false;
            listView.View = View.Details;
            listView.SelectedIndexChanged += ListView_SelectedIndexChanged;
            listView.MouseDoubleClick += OnListViewMouseDoubleClick;

            // === columnHeader1 ===
            columnHeader1.Text = "资源名称";
            columnHeader1.Width = 330;

            // === previewPictureBox ===
            previewPictureBox.BackColor = Color.White;
            previewPictureBox.BorderStyle = BorderStyle.FixedSingle;
            previewPictureBox.Location = new Point(417, 12);
            previewPictureBox.Name = "previewPictureBox";
            previewPictureBox.Size = new Size(335, 455);
            previewPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            previewPictureBox.TabIndex = 3;
            previewPictureBox.TabStop = false;

            // === btnImport ===
            btnImport.Location = new Point(16, 253);
            btnImport.Name = "btnImport";
            btnImport.Size = new Size(110, 30);
            btnImport.TabIndex = 4;
            btnImport.Text = "导入资源...";
            btnImport.Click += BtnImport_Click;

            // === btnDelete ===
            btnDelete.Location = new Point(129, 253);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new Size(90, 30);
            btnDelete.TabIndex = 5;
            btnDelete.Text = "删除资源";
            btnDelete.Click += OnBtnDeleteClick;

            // === btnClear ===
            btnClear.Location = new Point(292, 253);
            btnClear.Name = "btnClear";
            btnClear.Size = new Size(90, 30);
            btnClear.TabIndex = 6;
            btnClear.Text = "清除";
            btnClear.Click += OnBtnClearClick;

            // === btnOK ===
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new Point(596, 473);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 30);
            btnOK.TabIndex = 7;
            btnOK.Text = "确定";
            btnOK.Click += OnBtnOKClick;

            // === btnCancel ===
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new Point(677, 473);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 30);
            btnCancel.TabIndex = 8;
            btnCancel.Text = "取消";

            // === groupBox1 ===
            groupBox1.Controls.Add(projectPanel);
            groupBox1.Controls.Add(rbProject);
            groupBox1.Controls.Add(rbLocal);
            groupBox1.Controls.Add(localPanel);
            groupBox1.Location = new Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(399, 455);
            groupBox1.TabIndex = 9;
            groupBox1.TabStop = false;
            groupBox1.Text = "资源上下文";

            // === projectPanel ===
            projectPanel.Controls.Add(listView);
            projectPanel.Controls.Add(btnDelete);
            projectPanel.Controls.Add(cmbProjectResx);
            projectPanel.Controls.Add(btnImport);
            projectPanel.Controls.Add(btnClear);
            projectPanel.Enabled = false;
            projectPanel.Location = new Point(6, 155);
            projectPanel.Name = "projectPanel";
            projectPanel.Size = new Size(387, 291);
            projectPanel.TabIndex = 7;

            // === statusStrip1 ===
            statusStrip1.Location = new Point(0, 511);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new Size(764, 22);
            statusStrip1.TabIndex = 10;
            statusStrip1.Text = "statusStrip1";

            // === ImageResourceDialog ===
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(764, 533);
            Controls.Add(statusStrip1);
            Controls.Add(groupBox1);
            Controls.Add(previewPictureBox);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ImageResourceDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "选择图片资源";
            localPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)previewPictureBox).EndInit();
            groupBox1.ResumeLayout(false);
            projectPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}

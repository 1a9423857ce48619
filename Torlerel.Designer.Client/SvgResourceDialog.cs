/*
 * Lets the user pick an SVG image either from a local store reached through the VM client or from
 * a project .resx file, preview it, import new SVG files, delete entries, or ask for the current
 * image to be cleared. The constructor runs a fixed sequence. It builds the controls, asks the VM
 * client for project paths and the resx list, fills the resx dropdown (whose selection sets the
 * working resx path), loads the list, then applies the initial scope. Project entries are stored
 * as strings holding a prefixed Base64 payload. Each write rewrites the resx through a temporary
 * file and then regenerates the neighbouring Designer.cs. The caller reads the outcome from
 * SelectedItem, ClearRequested, SelectedProjectResxPath and DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Resources.Tools;
using System.Text;
using System.Windows.Forms;

using Torlerel.Designer.Client.SvgImage;

namespace Torlerel.Designer.Client
{
    /// <summary>
    /// Modal resource picker. Both scopes share one list view, one preview box and one set of
    /// handlers; the handlers branch on _currentScope.
    /// </summary>
    public class SvgResourceDialog : Form
    {
        /// <summary>
        /// Set only just before the dialog closes with OK: by ConfirmSelection, or by a Local-scope
        /// import. It stays null when the dialog is closed through Clear or Cancel.
        /// </summary>
        public Torlerel.Designer.Protocol.ResourceItem SelectedItem { get; private set; }

        /// <summary>
        /// Starts as Local to match rbLocal being checked in InitializeComponent. The radio-button
        /// handlers and ApplyInitialState change it.
        /// </summary>
        private Torlerel.Designer.Protocol.ResourceScope _currentScope = Torlerel.Designer.Protocol.ResourceScope.Local;
        /// <summary>
        /// Kept index-aligned with listView.Items: RefreshProject adds to both in the same order,
        /// and the selection and delete handlers use a list-view index to look up this list. Both
        /// are cleared together in RefreshResourceList.
        /// </summary>
        private List<Torlerel.Designer.Protocol.ResourceItem> _resourceItems = new List<Torlerel.Designer.Protocol.ResourceItem>();

        private readonly System.ComponentModel.ITypeDescriptorContext _context;
        private string _resourcesResxPath;
        private string _formResxPath;
        private string _rootNamespace;
        /// <summary>
        /// One dictionary per resx file reported by the VM client, keyed by fixed strings such as
        /// "Path" and "ResourceClassName". Its order matches the items in cmbProjectResx, so a
        /// dropdown index addresses this list directly.
        /// </summary>
        private List<Dictionary<string, string>> _projectResxFiles = new List<Dictionary<string, string>>();

        /// <summary>
        /// The values from here to _currentSvgContent describe the image the caller is editing.
        /// They are fixed at construction. They steer which scope and resx are chosen first and
        /// what is previewed when the scope changes.
        /// </summary>
        private readonly string _currentResourceName;
        private readonly bool _currentHasSvgSource;
        private readonly string _currentLocalResourceName;
        private readonly string _currentResourceClassName;
        private readonly string _currentSvgContent;
        private readonly SvgEditorVMClient _vmClient;

        /// <summary>
        /// Assigned only in OnProjectResxSelected. Every read or write of project resources goes
        /// through this path, and each returns early when it is null or the file is missing.
        /// </summary>
        private string _selectedProjectResxPath;

        private System.ComponentModel.IContainer components = null;

        public string SelectedProjectResxPath => _selectedProjectResxPath;

        /// <summary>
        /// Lets the caller tell a Clear request apart from a normal OK. Both close the dialog with
        /// DialogResult.OK.
        /// </summary>
        public bool ClearRequested { get; private set; } = false;

        /// <summary>
        /// The order is required. LoadProjectPaths needs the controls, and the dropdown selection
        /// it makes sets _selectedProjectResxPath, which later steps depend on. ApplyInitialState
        /// runs last because switching to Project scope reloads the list from that path. vmClient
        /// is dereferenced in LoadProjectPaths without a null check, so a null client throws during
        /// construction.
        /// </summary>
        public SvgResourceDialog(
            System.ComponentModel.ITypeDescriptorContext context,
            string currentResourceName = null,
            bool currentHasSvgSource = false,
            string currentLocalResourceName = null,
            string currentResourceClassName = null,
            string currentSvgContent = null,
            SvgEditorVMClient vmClient = null)
        {
            _context = context;
            _currentResourceName = currentResourceName;
            _currentHasSvgSource = currentHasSvgSource;
            _currentLocalResourceName = currentLocalResourceName;
            _currentResourceClassName = currentResourceClassName;
            _currentSvgContent = currentSvgContent;
            _vmClient = vmClient;
            InitializeComponent();
            // While this runs, _currentScope is still Local. The SelectedIndexChanged raised by
            // filling the dropdown therefore only records the resx path and does not reload the
            // list.
            LoadProjectPaths();
            // In Local scope this only empties the list. The project list is filled once
            // ApplyInitialState switches the scope.
            RefreshResourceList();
            ApplyInitialState();
        }

        /// <summary>
        /// Stores the three paths reported by the VM client. A null response leaves all three null,
        /// which DeriveResxNamespace later handles with its fallbacks.
        /// </summary>
        private void LoadProjectPaths()
        {
            LogClient("LoadProjectPaths: START");
            var response = _vmClient.RefreshProjectPaths();
            _resourcesResxPath = response?.ResourcesResx;
            _formResxPath = response?.FormResx;
            _rootNamespace = response?.RootNamespace;
            LogClient("LoadProjectPaths(VM): ResourcesResx=" + _resourcesResxPath + ", FormResx=" + _formResxPath + ", RootNamespace=" + _rootNamespace);
            // The resx list query is given the form's resx path, so it must run after the paths
            // above are stored.
            LoadProjectResxFiles();
        }

        /// <summary>
        /// Rebuilds _projectResxFiles from scratch on each call. A null response or a null file
        /// list gives an empty list, and the dropdown is then left with no selection.
        /// </summary>
        private void LoadProjectResxFiles()
        {
            LogClient("LoadProjectResxFiles: START");
            var response = _vmClient.RefreshResxFileList(_formResxPath);
            _projectResxFiles = new List<Dictionary<string, string>>();
            if (response?.Files != null)
            {
                foreach (var f in response.Files)
                {
                    _projectResxFiles.Add(new Dictionary<string, string>
                    {
                        ["Path"] = f.Path,
                        ["DisplayName"] = f.DisplayName,
                        ["FileName"] = f.FileName,
                        ["FileNameWithoutExtension"] = f.FileNameWithoutExtension,
                        ["RelativePath"] = f.RelativePath,
                        ["Directory"] = f.Directory,
                        ["ResourceClassName"] = f.ResourceClassName
                    });
                }
            }
            LogClient($"LoadProjectResxFiles(VM): received {_projectResxFiles.Count} resx files");
            // Filling the dropdown is the step that selects an index. Selecting an index is what
            // finally sets _selectedProjectResxPath.
            FillProjectResxDropdown();
        }

        /// <summary>
        /// Chooses the resx to show first. The order of preference is: a resx whose class name
        /// equals the caller's class name, then the first resx that contains the caller's resource
        /// name, then the first path that ends in Resources.resx or contains "Properties", then
        /// index 0. Example: with [Form1.resx, Properties\Resources.resx, Icons.resx] and a
        /// matching class name on Icons, index 2 is chosen; with no current resource, index 1 is
        /// chosen.
        /// </summary>
        private void FillProjectResxDropdown()
        {
            // After Clear the selected index is -1. The assignment at the end is therefore always
            // a change, and it raises OnProjectResxSelected whenever any file exists.
            cmbProjectResx.Items.Clear();
            int preferredIndex = -1;

            for (int i = 0; i < _projectResxFiles.Count; i++)
            {
                var item = _projectResxFiles[i];
                // A missing or null DisplayName still adds an item, so dropdown indexes keep
                // lining up with _projectResxFiles.
                string display = item.TryGetValue("DisplayName", out var d) ? d ?? "未知" : "未知";
                cmbProjectResx.Items.Add(display);

                LogClient($"LoadProjectResxFiles: item[{i}] = {display}, ResourceClassName={(item.TryGetValue("ResourceClassName", out var cn) ? cn : "?")}, path={(item.TryGetValue("Path", out var p) ? p : "?")}");

                if (item.TryGetValue("Path", out var path) && path != null)
                {
                    // Ends-with is case-insensitive, but the Contains check is ordinal and
                    // case-sensitive. Only the first path that qualifies is kept.
                    if (path.EndsWith("Resources.resx", StringComparison.OrdinalIgnoreCase) ||
                        path.Contains("Properties"))
                    {
                        if (preferredIndex < 0) preferredIndex = i;
                    }
                }
            }

            // The match search runs only when the caller passed a resource name. A class name
            // alone does not move the selection.
            if (!string.IsNullOrEmpty(_currentResourceName) && _projectResxFiles.Count > 0)
            {
                int matchIndex = -1;

                if (!string.IsNullOrEmpty(_currentResourceClassName))
                {
                    matchIndex = FindResxIndexByClassName(_currentResourceClassName);
                    if (matchIndex >= 0)
                    {
                        LogClient($"LoadProjectResxFiles: matched resx by class name '{_currentResourceClassName}' at index {matchIndex}");
                    }
                }

                if (matchIndex < 0)
                {
                    matchIndex = FindResxIndexForResource(_currentResourceName);
                    if (matchIndex >= 0)
                    {
                        LogClient($"LoadProjectResxFiles: matched resx by resource name '{_currentResourceName}' at index {matchIndex}");
                    }
                }

                if (matchIndex >= 0)
                {
                    preferredIndex = matchIndex;
                }
                else
                {
                    LogClient($"LoadProjectResxFiles: current resource '{_currentResourceName}' not found in any resx file, using default");
                }
            }

            if (_projectResxFiles.Count > 0)
            {
                int idx = preferredIndex >= 0 ? preferredIndex : 0;
                cmbProjectResx.SelectedIndex = idx;
                LogClient($"LoadProjectResxFiles: default selected index={idx}");
            }
            else
            {
                LogClient("LoadProjectResxFiles: no resx files found");
            }
        }

        /// <summary>
        /// Raised by the dropdown, including when FillProjectResxDropdown sets the index during
        /// construction. The bounds check also covers the -1 index that follows Items.Clear.
        /// </summary>
        private void OnProjectResxSelected(object sender, EventArgs e)
        {
            if (cmbProjectResx.SelectedIndex < 0 || cmbProjectResx.SelectedIndex >= _projectResxFiles.Count)
            {
                LogClient($"OnProjectResxSelected: invalid index {cmbProjectResx.SelectedIndex}");
                return;
            }

            var selected = _projectResxFiles[cmbProjectResx.SelectedIndex];
            _selectedProjectResxPath = selected.TryGetValue("Path", out var p) ? p : null;
            LogClient($"OnProjectResxSelected: index={cmbProjectResx.SelectedIndex}, path={_selectedProjectResxPath}");

            // In Local scope the project list is hidden, so there is no need to reload it or clear
            // the preview. The preview is cleared before the reload, which previews the current
            // resource again when the new resx holds it too.
            if (_currentScope == Torlerel.Designer.Protocol.ResourceScope.Project)
            {
                previewPictureBox.Image?.Dispose();
                previewPictureBox.Image = null;
                RefreshResourceList();
            }
        }

        /// <summary>
        /// Chooses the starting scope. A named project resource selects Project. Otherwise, an
        /// image that has SVG source but no resource name keeps Local and shows its label. Any SVG
        /// content the caller passed is then previewed, whichever scope is active.
        /// </summary>
        private void ApplyInitialState()
        {
            if (!string.IsNullOrEmpty(_currentResourceName))
            {
                // Checking rbProject raises its CheckedChanged. That sets the scope, enables
                // projectPanel and loads the project list before the next line runs.
                rbProject.Checked = true;
                _currentScope = Torlerel.Designer.Protocol.ResourceScope.Project;
            }
            else if (_currentHasSvgSource)
            {
                // rbLocal is already checked by InitializeComponent, so setting it again raises no
                // CheckedChanged and OnScopeChanged does not run. The label is therefore updated
                // directly here.
                rbLocal.Checked = true;
                _currentScope = Torlerel.Designer.Protocol.ResourceScope.Local;
                UpdateCurrentResourceLabel();
            }
            // This runs after any list selection made by the project reload. The caller's own SVG
            // therefore ends up in the preview box even if selecting a matching list item
            // previewed the stored copy first.
            if (!string.IsNullOrEmpty(_currentSvgContent))
            {
                LogClient($"ApplyInitialState: calling PreviewSvgContent with content length={_currentSvgContent.Length}");
                PreviewSvgContent(_currentSvgContent);
            }
            else
            {
                LogClient("ApplyInitialState: no _currentSvgContent, skipping initial preview");
            }
        }

        /// <summary>
        /// Enables only the panel for the active scope. It resets the preview to the caller's SVG,
        /// or empties it when there is none, and then reloads the list for the new scope.
        /// </summary>
        private void OnScopeChanged()
        {
            LogClient($"OnScopeChanged: scope={_currentScope}");
            if (_currentScope == Torlerel.Designer.Protocol.ResourceScope.Local)
            {
                localPanel.Enabled = true;
                projectPanel.Enabled = false;
                UpdateCurrentResourceLabel();
                if (!string.IsNullOrEmpty(_currentSvgContent))
                {
                    LogClient("OnScopeChanged(Local): previewing _currentSvgContent");
                    PreviewSvgContent(_currentSvgContent);
                }
                else
                {
                    LogClient("OnScopeChanged(Local): no _currentSvgContent, clearing preview");
                    previewPictureBox.Image?.Dispose();
                    previewPictureBox.Image = null;
                }
            }
            else
            {
                localPanel.Enabled = false;
                projectPanel.Enabled = true;
                if (!string.IsNullOrEmpty(_currentSvgContent))
                {
                    LogClient("OnScopeChanged(Project): previewing _currentSvgContent");
                    PreviewSvgContent(_currentSvgContent);
                }
                else
                {
                    LogClient("OnScopeChanged(Project): no _currentSvgContent, clearing preview");
                    previewPictureBox.Image?.Dispose();
                    previewPictureBox.Image = null;
                }
            }
            // In Project scope the reload may select the item named after the current resource.
            // Its SelectedIndexChanged then replaces the preview set above with the copy stored in
            // the resx.
            RefreshResourceList();
        }

        /// <summary>
        /// Writes the label only for an image that has SVG source but no resource name. It shows
        /// the local resource name when one was given, and otherwise an unsaved-content notice.
        /// When a resource name exists, the label keeps its existing text.
        /// </summary>
        private void UpdateCurrentResourceLabel()
        {
            if (!string.IsNullOrEmpty(_currentResourceName))
            {
            }
            else if (_currentHasSvgSource)
            {
                if (!string.IsNullOrEmpty(_currentLocalResourceName))
                {
                    lblCurrentResource.Text = "当前资源: " + _currentLocalResourceName;
                }
                else
                {
                    lblCurrentResource.Text = "当前资源: (已选择SVG内容,但未保存!)";
                }
            }
        }

        /// <summary>
        /// Shared by the Import buttons in both panels; the active scope decides the target. Each
        /// chosen file is handled on its own, and a failing file is logged and skipped without
        /// stopping the rest. In Local scope, a successful import closes the dialog at once,
        /// selecting the last file added. In Project scope it reports the count and reloads the
        /// list.
        /// </summary>
        private void BtnImport_Click(object sender, EventArgs e)
        {
            using var dlg = new OpenFileDialog
            {
                Title = "选择 SVG 文件（可多选）",
                Filter = "SVG Files (*.svg)|*.svg|All Files (*.*)|*.*",
                Multiselect = true
            };
            if (dlg.ShowDialog() != DialogResult.OK || dlg.FileNames.Length == 0) return;

            string lastAddedName = null;
            int addedCount = 0;
            foreach (var fp in dlg.FileNames)
            {
                // The file name without its extension becomes the resource name. In Local scope it
                // is used unchanged; in Project scope it is normalized first.
                string displayName = Path.GetFileNameWithoutExtension(fp);
                try
                {
                    if (_currentScope == Torlerel.Designer.Protocol.ResourceScope.Local)
                    {
                        _vmClient.AddLocalResource(displayName, fp);
                        addedCount++;
                        lastAddedName = displayName;
                    }
                    else
                    {
                        string normalizedName = NormalizeResourceName(displayName);
                        // A false result, or a thrown exception, does not increase the count. When
                        // AddProjectResourceFile has already shown its own message, the final
                        // warning below appears as well.
                        if (AddProjectResourceFile(normalizedName, displayName, fp))
                            addedCount++;
                    }
                }
                catch (Exception ex)
                {
                    LogClient($"BtnImport_Click ERROR: {fp}: {ex.GetType().FullName}: {ex.Message}");
                }
            }

            if (addedCount > 0)
            {
                // lastAddedName is set only on the Local branch. In Project scope the flow always
                // falls through to the summary message.
                if (_currentScope == Torlerel.Designer.Protocol.ResourceScope.Local && !string.IsNullOrEmpty(lastAddedName))
                {
                    SelectedItem = new Torlerel.Designer.Protocol.ResourceItem { ResourceName = lastAddedName, DisplayName = lastAddedName, Scope = Torlerel.Designer.Protocol.ResourceScope.Local };
                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }
                else
                {
                    MessageBox.Show($"成功导入 {addedCount} 个文件。", "导入完成", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    RefreshResourceList();
                }
            }
            else
            {
                MessageBox.Show("导入失败，请检查文件格式。", "导入失败", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Produces a resource name made only of letters, digits and underscores, with a letter or
        /// underscore first. Examples: "my-icon" becomes "my_icon"; "3d icon" becomes "_3d_icon" (a
        /// leading digit is kept but prefixed); "-x" becomes "_x"; an empty name becomes "_empty".
        /// char.IsLetterOrDigit accepts Unicode letters, so non-Latin names pass through unchanged.
        /// </summary>
        private static string NormalizeResourceName(string rawName)
        {
            if (string.IsNullOrEmpty(rawName)) return "_empty";
            var sb = new System.Text.StringBuilder(rawName.Length + 1);
            char first = char.IsLetterOrDigit(rawName[0]) ? rawName[0] : '_';
            if (char.IsLetter(first) || first == '_')
                sb.Append(first);
            else
                sb.Append('_').Append(first);
            for (int i = 1; i < rawName.Length; i++)
            {
                char c = rawName[i];
                sb.Append(char.IsLetterOrDigit(c) ? c : '_');
            }
            return sb.ToString();
        }
        
        /// <summary>
        /// Adds or replaces one entry in the selected resx. It copies every existing node into a
        /// .tmp file except the nodes whose name equals normalizedName ignoring case, appends the
        /// new encoded value, then swaps the temp file in and regenerates Designer.cs. It returns
        /// false when there is no path or file, or when any step throws. The original file is
        /// deleted only after the writer has finished.
        /// </summary>
        private bool AddProjectResourceFile(string normalizedName, string displayName, string fp)
        {
            LogClient("AddProjectResourceFile: name=" + normalizedName + ", displayName=" + displayName + ", fp=" + fp);
            if (_selectedProjectResxPath == null) 
            {
                LogClient("ERROR: _selectedProjectResxPath is null");
                MessageBox.Show("未选择项目资源文件，请先在顶部下拉框中选择一个资源文件。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false; 
            }
            if (!System.IO.File.Exists(_selectedProjectResxPath)) 
            {
                LogClient("ERROR: resx file not found at " + _selectedProjectResxPath);
                MessageBox.Show("资源文件不存在: " + _selectedProjectResxPath, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false; 
            }
            try
            {
                string svgContent = System.IO.File.ReadAllText(fp);
                // The stored value is the UTF-8 text as prefixed Base64, not raw XML. IsSvgContent
                // only recognises this form when the list is read back.
                string encodedValue = EncodeSvgToBase64(svgContent);
                LogClient($"Read SVG from file, length={encodedValue.Length}, isSvgContent={IsSvgContent(encodedValue)}");

                string tempPath = _selectedProjectResxPath + ".tmp";
                LogClient("Writing to temp file: " + tempPath);

                int keptCount = 0;
                // FileShare.ReadWrite lets the read succeed while another handle still has the
                // resx open for writing.
                using (var resxStream = new System.IO.FileStream(_selectedProjectResxPath, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                using (var reader = new ResXResourceReader(resxStream) { UseResXDataNodes = true })
                using (var writer = new ResXResourceWriter(tempPath))
                {
                    foreach (System.Collections.DictionaryEntry entry in reader)
                    {
                        if (entry.Value is ResXDataNode node)
                        {
                            // Dropping case-insensitive matches makes this an overwrite. Importing
                            // "Icon" when "icon" exists replaces it instead of leaving two names
                            // that differ only by case.
                            if (!string.Equals(node.Name, normalizedName, StringComparison.OrdinalIgnoreCase))
                            {
                                writer.AddResource(node);
                                keptCount++;
                            }
                            else
                            {
                                LogClient("Skipping existing resource: " + node.Name);
                            }
                        }
                    }
                    writer.AddResource(normalizedName, encodedValue);
                    LogClient($"Adding new resource: {normalizedName}, total existing kept={keptCount}");
                    // Generate writes the resx content. Leaving the using block closes both files
                    // before the delete and move below.
                    writer.Generate();
                }

                LogClient("ResX write completed");

                System.Threading.Thread.Sleep(100);
                System.IO.File.Delete(_selectedProjectResxPath);
                System.IO.File.Move(tempPath, _selectedProjectResxPath);
                LogClient("File replaced: " + _selectedProjectResxPath);

                // Runs only after the resx on disk has been replaced, because the generator reads
                // the resx from that path.
                RegenerateResourcesDesigner();
                return true;
            }
            catch (Exception ex)
            {
                LogClient("AddProjectResourceFile ERROR: " + ex.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Clears the view and the backing list together so their indexes stay aligned. Any
        /// exception from the scope-specific loader is swallowed, leaving the list empty.
        /// </summary>
        private void RefreshResourceList()
        {
            listView.Items.Clear();
            _resourceItems.Clear();
            try
            {
                if (_currentScope == Torlerel.Designer.Protocol.ResourceScope.Local) RefreshLocal(); else RefreshProject();
            }
            catch { }
        }

        /// <summary>
        /// Local-scope resources are not listed. The list stays empty, so selection, OK and Delete
        /// only act in Project scope.
        /// </summary>
        private void RefreshLocal()
        {
            _resourceItems.Clear();
            listView.Items.Clear();
        }

        /// <summary>
        /// Lists every string entry in the selected resx that carries the SVG prefix. Each entry is
        /// added in the same order to _resourceItems and to the list view. It then selects the
        /// entry named after the current resource, ignoring case. A missing file leaves the list
        /// empty, and a read error stops loading at the entry where it failed.
        /// </summary>
        private void RefreshProject()
        {
            if (_selectedProjectResxPath == null || !System.IO.File.Exists(_selectedProjectResxPath))
            {
                LogClient("RefreshProject: path is null or file does not exist: " + _selectedProjectResxPath);
                return;
            }
            LogClient("RefreshProject: reading from " + _selectedProjectResxPath);
            string resxDir = System.IO.Path.GetDirectoryName(_selectedProjectResxPath);
            string oldDir = System.IO.Directory.GetCurrentDirectory();
            // ResXResourceReader resolves relative file references against the current directory.
            // It is switched to the resx folder for the read and restored in the finally block.
            System.IO.Directory.SetCurrentDirectory(resxDir);
            try
            {
                // UseResXDataNodes is false, so values are read as real objects. The type check
                // below then skips every entry that is not a string.
                using (var reader = new ResXResourceReader(_selectedProjectResxPath) { UseResXDataNodes = false })
                {
                    foreach (System.Collections.DictionaryEntry entry in reader)
                    {
                        if (!(entry.Value is string value)) continue;
                        if (string.IsNullOrEmpty(value) || !IsSvgContent(value)) continue;
                        string nameKey = entry.Key?.ToString();
                        LogClient($"RefreshProject: found SVG resource: {nameKey}, content length={value.Length}");
                        var item = new Torlerel.Designer.Protocol.ResourceItem { ResourceName = nameKey, DisplayName = nameKey, Scope = Torlerel.Designer.Protocol.ResourceScope.Project };
                        _resourceItems.Add(item);
                        var lvItem = new ListViewItem(item.ResourceName);
                        listView.Items.Add(lvItem);
                    }
                    LogClient($"RefreshProject: found {_resourceItems.Count} SVG resources total");
                }
            }
            catch (Exception ex) { LogClient("RefreshProject ERROR: " + ex.Message); }
            finally { System.IO.Directory.SetCurrentDirectory(oldDir); }
            // Setting Selected raises the list view's SelectedIndexChanged, which previews the
            // stored SVG for that entry.
            if (!string.IsNullOrEmpty(_currentResourceName) && listView.Items.Count > 0)
            {
                for (int i = 0; i < listView.Items.Count; i++)
                {
                    if (string.Equals(listView.Items[i].Text, _currentResourceName, StringComparison.OrdinalIgnoreCase))
                    {
                        listView.Items[i].Selected = true;
                        listView.Items[i].Focused = true;
                        listView.EnsureVisible(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first index whose ResourceClassName equals the argument exactly (ordinal,
        /// case-sensitive), or -1.
        /// </summary>
        private int FindResxIndexByClassName(string resourceClassName)
        {
            LogClient($"FindResxIndexByClassName: searching for exact match '{resourceClassName}' in {_projectResxFiles.Count} resx files");
            for (int i = 0; i < _projectResxFiles.Count; i++)
            {
                var item = _projectResxFiles[i];
                string rcn = item.TryGetValue("ResourceClassName", out var c) ? c : null;
                LogClient($"FindResxIndexByClassName: index[{i}] ResourceClassName='{rcn ?? "(null)"}', path={(item.TryGetValue("Path", out var p) ? p : "?")}");
                if (string.Equals(rcn, resourceClassName, StringComparison.Ordinal))
                {
                    LogClient($"FindResxIndexByClassName: EXACT MATCH at index {i}");
                    return i;
                }
            }
            LogClient($"FindResxIndexByClassName: no exact match for '{resourceClassName}'");
            return -1;
        }

        /// <summary>
        /// Returns the first resx in list order that has any entry whose key equals resourceName
        /// ignoring case, or -1. Every entry type counts here, not only SVG strings. Files that are
        /// missing or cannot be read are skipped, so the search goes on with the next file.
        /// </summary>
        private int FindResxIndexForResource(string resourceName)
        {
            LogClient($"FindResxIndexForResource: searching for '{resourceName}' in {_projectResxFiles.Count} resx files");
            for (int i = 0; i < _projectResxFiles.Count; i++)
            {
                var item = _projectResxFiles[i];
                string path = item.TryGetValue("Path", out var p) ? p : null;
                if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
                {
                    LogClient($"FindResxIndexForResource: skip index {i}, path is null or file not found");
                    continue;
                }
                try
                {
                    string dir = System.IO.Path.GetDirectoryName(path);
                    string oldDir = System.IO.Directory.GetCurrentDirectory();
                    System.IO.Directory.SetCurrentDirectory(dir);
                    try
                    {
                        using var reader = new ResXResourceReader(path) { UseResXDataNodes = false };
                        foreach (System.Collections.DictionaryEntry entry in reader)
                        {
                            if (string.Equals(entry.Key?.ToString(), resourceName, StringComparison.OrdinalIgnoreCase))
                            {
                                LogClient($"FindResxIndexForResource: found '{resourceName}' in resx at index {i}, path={path}");
                                System.IO.Directory.SetCurrentDirectory(oldDir);
                                return i;
                            }
                        }
                    }
                    finally
                    {
                        System.IO.Directory.SetCurrentDirectory(oldDir);
                    }
                }
                catch (Exception ex)
                {
                    LogClient($"FindResxIndexForResource: error reading resx at index {i}: {ex.Message}");
                }
            }
            LogClient($"FindResxIndexForResource: '{resourceName}' not found in any resx file");
            return -1;
        }

        /// <summary>
        /// The one test the dialog uses to tell SVG entries apart from other string resources.
        /// </summary>
        private static bool IsSvgContent(string s)
        {
            return IsBase64SvgContent(s);
        }

        /// <summary>
        /// Previews the entry the list selection points at. The index is checked against
        /// _resourceItems because the two collections are filled together. A selection of nothing
        /// clears the preview. An entry whose value cannot be read or decoded also clears it.
        /// </summary>
        private void ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            LogClient($"ListView_SelectedIndexChanged: SelectedIndices.Count={listView.SelectedIndices.Count}");
            if (listView.SelectedIndices.Count == 0)
            {
                LogClient("ListView_SelectedIndexChanged: no selection, clearing preview");
                previewPictureBox.Image?.Dispose();
                previewPictureBox.Image = null;
                return;
            }
            int idx = listView.SelectedIndices[0];
            if (idx < 0 || idx >= _resourceItems.Count)
            {
                LogClient($"ListView_SelectedIndexChanged: index {idx} out of range (count={_resourceItems.Count})");
                return;
            }
            var resItem = _resourceItems[idx];
            LogClient($"ListView_SelectedIndexChanged: selected item={resItem.ResourceName}, scope={resItem.Scope}");
            if (resItem.Scope != Torlerel.Designer.Protocol.ResourceScope.Project)
            {
                LogClient("ListView_SelectedIndexChanged: item is not project scope, skipping preview");
                return;
            }
            // Reads the resx again for each selection, so the preview always reflects what is on
            // disk now.
            string svgContent = GetProjectSvgContent(resItem.ResourceName);
            LogClient("ListView_SelectedIndexChanged: GetProjectSvgContent returned " + (svgContent == null ? "null" : $"length={svgContent.Length}"));
            if (!string.IsNullOrEmpty(svgContent))
            {
                PreviewSvgContent(svgContent);
            }
            else
            {
                previewPictureBox.Image?.Dispose();
                previewPictureBox.Image = null;
            }
        }

        /// <summary>
        /// Returns the decoded SVG text of the first entry whose name matches ignoring case and
        /// whose value is a prefixed SVG string. It returns null when the file is missing, no entry
        /// matches, or reading or Base64 decoding throws.
        /// </summary>
        private string GetProjectSvgContent(string resourceName)
        {
            if (_selectedProjectResxPath == null || !System.IO.File.Exists(_selectedProjectResxPath))
            {
                LogClient("GetProjectSvgContent: path is null or file not found: " + _selectedProjectResxPath);
                return null;
            }
            string resxDir = System.IO.Path.GetDirectoryName(_selectedProjectResxPath);
            string oldDir = System.IO.Directory.GetCurrentDirectory();
            System.IO.Directory.SetCurrentDirectory(resxDir);
            try
            {
                using var reader = new ResXResourceReader(_selectedProjectResxPath) { UseResXDataNodes = false };
                foreach (System.Collections.DictionaryEntry entry in reader)
                {
                    if (!string.Equals(entry.Key?.ToString(), resourceName, StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (!(entry.Value is string value)) continue;
                    if (!IsSvgContent(value)) continue;
                    return DecodeBase64ToSvg(value);
                }
            }
            catch (Exception ex)
            {
                LogClient("GetProjectSvgContent ERROR: " + ex.Message);
            }
            finally
            {
                System.IO.Directory.SetCurrentDirectory(oldDir);
            }
            return null;
        }

        /// <summary>
        /// Renders at the preview box's current pixel size. The old image is disposed and replaced
        /// only when rendering succeeds; on failure the previous image stays. Empty input clears
        /// the box.
        /// </summary>
        private void PreviewSvgContent(string svgContent)
        {
            if (string.IsNullOrEmpty(svgContent))
            {
                LogClient("PreviewSvgContent: svgContent is null or empty");
                previewPictureBox.Image?.Dispose();
                previewPictureBox.Image = null;
                return;
            }
            try
            {
                LogClient($"PreviewSvgContent: content length={svgContent.Length}, previewBox size=({previewPictureBox.Width},{previewPictureBox.Height})");
                // The box uses Zoom sizing, so a bitmap of the box's own size fills it without
                // further scaling.
                var bmp = RenderSvgToBitmap(svgContent, previewPictureBox.Width, previewPictureBox.Height);
                if (bmp != null)
                {
                    LogClient($"PreviewSvgContent: render success, bitmap size=({bmp.Width},{bmp.Height})");
                    previewPictureBox.Image?.Dispose();
                    previewPictureBox.Image = bmp;
                }
                else
                {
                    LogClient("PreviewSvgContent: RenderSvgToBitmap returned null");
                }
            }
            catch (Exception ex)
            {
                LogClient("PreviewSvgContent ERROR: " + ex.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Parses the SVG text with the Svg library and draws it into a new bitmap of the given
        /// size. Setting the document's Width and Height first makes the drawing scale to that
        /// size. Any exception is logged, with its inner exception when there is one, and turned
        /// into null.
        /// </summary>
        private static Bitmap RenderSvgToBitmap(string svgContent, int width, int height)
        {
            try
            {
                LogClient($"RenderSvgToBitmap: START, width={width}, height={height}, svgContent length={svgContent.Length}");
                var doc = Svg.SvgDocument.FromSvg<Svg.SvgDocument>(svgContent);
                if (doc == null)
                {
                    LogClient("RenderSvgToBitmap: SvgDocument.FromSvg returned null");
                    return null;
                }
                LogClient("RenderSvgToBitmap: SvgDocument created successfully");
                doc.Width = width;
                doc.Height = height;
                var bmp = doc.Draw(width, height);
                LogClient($"RenderSvgToBitmap: Draw completed, bitmap size=({bmp.Width},{bmp.Height}), SUCCESS");
                return bmp;
            }
            catch (Exception ex)
            {
                LogClient("RenderSvgToBitmap ERROR: " + ex.GetType().FullName + ": " + ex.Message + "\r\n" + ex.StackTrace);
                if (ex.InnerException != null) LogClient("RenderSvgToBitmap INNER: " + ex.InnerException.GetType().FullName + ": " + ex.InnerException.Message + "\r\n" + ex.InnerException.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// CheckedChanged fires both for the button being checked and for the one being unchecked.
        /// Each handler acts only on checking, so OnScopeChanged runs once per switch.
        /// </summary>
        private void OnRbLocalCheckedChanged(object sender, EventArgs e)
        {
            if (rbLocal.Checked)
            {
                _currentScope = Torlerel.Designer.Protocol.ResourceScope.Local;
                OnScopeChanged();
            }
        }

        private void OnRbProjectCheckedChanged(object sender, EventArgs e)
        {
            if (rbProject.Checked)
            {
                _currentScope = Torlerel.Designer.Protocol.ResourceScope.Project;
                OnScopeChanged();
            }
        }

        private void OnListViewMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (listView.SelectedItems.Count > 0)
            {
                ConfirmSelection(listView.SelectedItems[0]);
            }
        }

        /// <summary>
        /// Looks up the entry by exact ordinal text match against ResourceName and takes the first
        /// match. Only when one is found does it set SelectedItem and close the dialog with OK.
        /// </summary>
        private void ConfirmSelection(ListViewItem item)
        {
            var resource = _resourceItems.FirstOrDefault(r => r.ResourceName == item.Text);
            if (resource != null)
            {
                SelectedItem = resource;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Deletes the selected entry after a Yes/No confirmation. The index check guards against
        /// the list view and _resourceItems being out of step. Afterwards it reloads the list and
        /// empties the preview, since the deleted image may still be showing.
        /// </summary>
        private void OnBtnDeleteClick(object sender, EventArgs e)
        {
            if (listView.SelectedItems.Count > 0 && listView.SelectedIndices[0] < _resourceItems.Count)
            {
                var selected = _resourceItems[listView.SelectedIndices[0]];
                if (MessageBox.Show($"确定要删除 \"{selected.ResourceName}\" 吗？", "确认删除", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    DeleteResource(selected.ResourceName, selected.Scope);
                    RefreshResourceList();
                    previewPictureBox.Image?.Dispose();
                    previewPictureBox.Image = null;
                }
            }
        }

        /// <summary>
        /// Closes with OK but leaves SelectedItem untouched. The caller has to check ClearRequested
        /// first to tell this apart from a selection.
        /// </summary>
        private void OnBtnClearClick(object sender, EventArgs e)
        {
            ClearRequested = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// btnOK carries DialogResult.OK, which WinForms assigns to the form before raising Click.
        /// Setting None here cancels that, so the dialog stays open when nothing is selected.
        /// </summary>
        private void OnBtnOKClick(object sender, EventArgs e)
        {
            if (listView.SelectedItems.Count == 0)
            {
                MessageBox.Show("请先选择一个资源。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.None;
                return;
            }
            ConfirmSelection(listView.SelectedItems[0]);
        }

        /// <summary>
        /// Local names go to the VM client. Every other scope is treated as a project resx entry in
        /// the selected file.
        /// </summary>
        private void DeleteResource(string name, Torlerel.Designer.Protocol.ResourceScope scope)
        {
            if (scope == Torlerel.Designer.Protocol.ResourceScope.Local) _vmClient.DeleteLocalResource(name); else DeleteProjectResourceFile(name);
        }

        /// <summary>
        /// Removes every entry whose name matches ignoring case, using the same temp-file rewrite
        /// as AddProjectResourceFile. It then regenerates Designer.cs. When nothing matches, the
        /// file is rewritten with all entries kept. Errors are logged only, and the list is
        /// reloaded by the caller either way.
        /// </summary>
        private void DeleteProjectResourceFile(string name)
        {
            LogClient("DeleteProjectResourceFile: name=" + name);
            if (_selectedProjectResxPath == null || !System.IO.File.Exists(_selectedProjectResxPath))
            {
                LogClient("DeleteProjectResourceFile: _selectedProjectResxPath is null or file not found");
                return;
            }
            try
            {
                string tempPath = _selectedProjectResxPath + ".tmp";
                LogClient("Writing to temp file: " + tempPath);

                int keptCount = 0;

                using (var reader = new ResXResourceReader(_selectedProjectResxPath) { UseResXDataNodes = true })
                using (var writer = new ResXResourceWriter(tempPath))
                {
                    foreach (System.Collections.DictionaryEntry entry in reader)
                    {
                        if (entry.Value is ResXDataNode node)
                        {
                            if (!string.Equals(node.Name, name, StringComparison.OrdinalIgnoreCase))
                            {
                                writer.AddResource(node);
                                keptCount++;
                            }
                            else
                            {
                                LogClient("Deleted resource: " + node.Name);
                            }
                        }
                    }
                    writer.Generate();
                }

                LogClient($"ResX write completed, kept {keptCount} resources");

                System.IO.File.Delete(_selectedProjectResxPath);
                System.IO.File.Move(tempPath, _selectedProjectResxPath);
                LogClient("File replaced: " + _selectedProjectResxPath);

                RegenerateResourcesDesigner();
            }
            catch (Exception ex)
            {
                LogClient("DeleteProjectResourceFile ERROR: " + ex.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Rebuilds the strongly typed accessor class next to the selected resx. The class name is
        /// the resx file name without extension, and the output is written to
        /// &lt;name&gt;.Designer.cs in the same folder. The namespace comes from
        /// DeriveResxNamespace. Each failure in steps 1 to 4 is logged and rethrown to the outer
        /// catch, so later steps are skipped. The working directory is always restored.
        /// </summary>
        private void RegenerateResourcesDesigner()
        {
            LogClient("=== RegenerateResourcesDesigner START ===");
            if (_selectedProjectResxPath == null) { LogClient("ERROR: _selectedProjectResxPath is null"); return; }
            if (!System.IO.File.Exists(_selectedProjectResxPath)) { LogClient("ERROR: file not found: " + _selectedProjectResxPath); return; }

            string resxDir = System.IO.Path.GetDirectoryName(_selectedProjectResxPath);
            string className = System.IO.Path.GetFileNameWithoutExtension(_selectedProjectResxPath);
            string designerPath = System.IO.Path.Combine(resxDir, className + ".Designer.cs");
            LogClient($"resxPath={_selectedProjectResxPath}, className={className}, designerPath={designerPath}, exists={System.IO.File.Exists(designerPath)}");

            string ns = DeriveResxNamespace(resxDir, designerPath);
            LogClient("derived namespace=" + ns);

            string oldDir = System.IO.Directory.GetCurrentDirectory();
            LogClient("Saved CWD: " + oldDir + ", switching to resx dir: " + resxDir);
            System.IO.Directory.SetCurrentDirectory(resxDir);

            try
            {
                LogClient("Step1: Reading all resource names from resx...");
                var resourceNames = new List<string>();
                // Reads every node only to log its name and type. The generator below reads the
                // resx again by path.
                try
                {
                    using (var reader = new ResXResourceReader(_selectedProjectResxPath) { UseResXDataNodes = true })
                    {
                        foreach (System.Collections.DictionaryEntry entry in reader)
                        {
                            if (entry.Value is ResXDataNode node)
                            {
                                resourceNames.Add(node.Name);
                                LogClient("  Found resx entry: name=" + node.Name + ", typeName=" + (node.GetValueTypeName((System.Reflection.AssemblyName[])null) ?? "(null)"));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogClient("Step1 ERROR reading resx: " + ex.GetType().Name + ": " + ex.Message);
                    throw;
                }
                LogClient($"Step1 done: {resourceNames.Count} resources found");

                string[] unmatched;
                LogClient("Step2: StronglyTypedResourceBuilder.Create, ns=" + ns + ", className=" + className);
                System.CodeDom.CodeCompileUnit compileUnit;
                try
                {
                    // The true argument makes the generated class internal. unmatched receives the
                    // resource names that could not be turned into valid property names; those are
                    // logged and left out of the class.
                    compileUnit = StronglyTypedResourceBuilder.Create(
                        _selectedProjectResxPath,
                        className,
                        ns,
                        new Microsoft.CSharp.CSharpCodeProvider(),
                        true,
                        out unmatched);
                }
                catch (Exception ex)
                {
                    LogClient("Step2 StronglyTypedResourceBuilder.Create ERROR: " + ex.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace);
                    throw;
                }
                LogClient($"Step2 done: unmatchedCount={unmatched?.Length ?? 0}");
                if (unmatched != null && unmatched.Length > 0)
                {
                    foreach (var u in unmatched) LogClient("  Unmatched resource: " + u);
                }

                LogClient("Step3: GenerateCodeFromCompileUnit...");
                string code;
                using (var sw = new System.IO.StringWriter())
                {
                    try
                    {
                        // BracingStyle "C" puts braces on their own lines in the generated code.
                        var options = new System.CodeDom.Compiler.CodeGeneratorOptions { BracingStyle = "C" };
                        new Microsoft.CSharp.CSharpCodeProvider().GenerateCodeFromCompileUnit(compileUnit, sw, options);
                    }
                    catch (Exception ex)
                    {
                        LogClient("Step3 GenerateCode ERROR: " + ex.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace);
                        throw;
                    }
                    code = sw.ToString();
                }
                LogClient($"Step3 done: generated code length={code.Length}");

                LogClient("Step4: Writing to file...");
                try
                {
                    // Overwrites any existing Designer.cs completely with the new code.
                    System.IO.File.WriteAllText(designerPath, code);
                }
                catch (Exception ex)
                {
                    LogClient("Step4 File.WriteAllText ERROR: " + ex.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace);
                    throw;
                }
                LogClient($"Step4 done: written {code.Length} bytes to {designerPath}");

                LogClient("Step5: Verifying written file...");
                // The re-read only logs the length. A failure here is caught locally and does not
                // mark the whole run as failed.
                try
                {
                    string verify = System.IO.File.ReadAllText(designerPath);
                    LogClient($"Step5 done: re-read length={verify.Length}");
                }
                catch (Exception ex)
                {
                    LogClient("Step5 Verify ERROR: " + ex.GetType().Name + ": " + ex.Message);
                }

                LogClient("=== RegenerateResourcesDesigner SUCCESS ===");
            }
            catch (Exception ex)
            {
                LogClient("=== RegenerateResourcesDesigner FAILED: " + ex.GetType().Name + ": " + ex.Message + " ===");
            }
            finally
            {
                System.IO.Directory.SetCurrentDirectory(oldDir);
                LogClient("Restored CWD to: " + oldDir);
            }
        }

        /// <summary>
        /// Picks the namespace for the generated class. The first choice is the first "namespace X"
        /// found in an existing Designer.cs. If that fails and Resources.resx shares the resx's
        /// folder, it uses &lt;root&gt;.Properties. If the resx lies under the parent of that
        /// folder, it appends the relative path with dots. Otherwise it falls back to
        /// &lt;root&gt;.Properties. Example: root "App", Resources.resx in App\Properties, resx in
        /// App\Assets\Icons gives "App.Assets.Icons".
        /// </summary>
        private string DeriveResxNamespace(string resxDir, string designerPath)
        {
            LogClient("DeriveResxNamespace: resxDir=" + resxDir + ", designerPath=" + designerPath);

            if (System.IO.File.Exists(designerPath))
            {
                try
                {
                    string existing = System.IO.File.ReadAllText(designerPath);
                    var m = System.Text.RegularExpressions.Regex.Match(existing, @"namespace\s+([\w.]+)");
                    if (m.Success)
                    {
                        string ns = m.Groups[1].Value;
                        LogClient("DeriveResxNamespace: found namespace from Designer.cs: " + ns);
                        return ns;
                    }
                }
                catch (Exception ex)
                {
                    LogClient("DeriveResxNamespace: error reading Designer.cs: " + ex.Message);
                }
            }

            // A null root namespace from the VM client is replaced by "Resources", so every later
            // branch has a prefix.
            string rootNs = _rootNamespace ?? "Resources";

            if (!string.IsNullOrEmpty(_resourcesResxPath) && !string.IsNullOrEmpty(_selectedProjectResxPath))
            {
                string resourcesDir = System.IO.Path.GetDirectoryName(_resourcesResxPath);
                if (string.Equals(resxDir, resourcesDir, StringComparison.OrdinalIgnoreCase))
                {
                    string ns = rootNs + ".Properties";
                    LogClient("DeriveResxNamespace: resx is in Properties dir, namespace=" + ns);
                    return ns;
                }

                // The project root is taken to be the parent of the folder holding Resources.resx.
                // The StartsWith test is a plain string-prefix comparison that ignores case.
                string projectRoot = System.IO.Path.GetDirectoryName(resourcesDir);
                if (resxDir.StartsWith(projectRoot, StringComparison.OrdinalIgnoreCase))
                {
                    string relative = resxDir.Substring(projectRoot.Length).TrimStart(
                        System.IO.Path.DirectorySeparatorChar,
                        System.IO.Path.AltDirectorySeparatorChar);
                    string ns = rootNs;
                    if (!string.IsNullOrEmpty(relative))
                        ns = rootNs + "." + relative.Replace(System.IO.Path.DirectorySeparatorChar, '.').Replace(System.IO.Path.AltDirectorySeparatorChar, '.');
                    LogClient("DeriveResxNamespace: derived from project root, namespace=" + ns);
                    return ns;
                }
            }

            string fallback = rootNs + ".Properties";
            LogClient("DeriveResxNamespace: using fallback namespace=" + fallback);
            return fallback;
        }

        /// <summary>
        /// Null input is encoded as empty text. Example: "&lt;svg/&gt;" is 6 UTF-8 bytes, which
        /// Base64-encode to "PHN2Zy8+". The result is that text behind the fixed prefix that
        /// IsBase64SvgContent and DecodeBase64ToSvg expect.
        /// </summary>
        private static string EncodeSvgToBase64(string svgContent)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(svgContent ?? string.Empty);
            string base64 = Convert.ToBase64String(bytes);
            return "Mufiydata:image/svg+xml;base64," + base64;
        }

        /// <summary>
        /// Requires the fixed prefix at the start (ignoring case) and a ";base64," marker after
        /// position 0. It does not check that the Base64 text itself is valid.
        /// </summary>
        private static bool IsBase64SvgContent(string content)
        {
            if (string.IsNullOrEmpty(content)) return false;
            return content.StartsWith("Mufiydata:image/svg+xml;", StringComparison.OrdinalIgnoreCase)
                && content.IndexOf(";base64,", StringComparison.OrdinalIgnoreCase) > 0;
        }

        /// <summary>
        /// When the prefix is present, everything up to and including the first comma is dropped.
        /// Without the prefix, the whole string is decoded as Base64. Invalid Base64 makes
        /// Convert.FromBase64String throw a FormatException, which the callers catch.
        /// </summary>
        private static string DecodeBase64ToSvg(string dataUri)
        {
            if (string.IsNullOrEmpty(dataUri)) return string.Empty;

            string base64 = dataUri;
            if (dataUri.StartsWith("Mufiydata:", StringComparison.OrdinalIgnoreCase))
            {
                int commaIndex = dataUri.IndexOf(',');
                if (commaIndex >= 0) base64 = dataUri.Substring(commaIndex + 1);
            }

            byte[] bytes = Convert.FromBase64String(base64);
            return Encoding.UTF8.GetString(bytes);
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in the shown code, so this disposes only when something
            // else has set it. The base call disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Does nothing unless the shared log switch is on. Each message is appended as one line
        /// with a millisecond timestamp and a dialog tag. Any I/O error is swallowed, so logging
        /// can never break the dialog.
        /// </summary>
        private static void LogClient(string message)
        {
            if (!Torlerel.Designer.Protocol.DesignerLogSwitch.Enabled) return;
            try
            {
                string path = @"D:\SvgEditor_Client_V2.txt";
                string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                string line = "[" + timestamp + "] [CLIENT-DIALOG] " + message + "\r\n";
                System.IO.File.AppendAllText(path, line);
            }
            catch { }
        }

        /// <summary>
        /// Both radio buttons live in groupBox1, which makes them mutually exclusive. projectPanel
        /// starts disabled to match rbLocal being checked. Each CheckedChanged handler is attached
        /// after its Checked value is set, so building the form raises no scope change. The two
        /// Import and two Clear buttons, one per panel, share the same handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.localPanel = new System.Windows.Forms.Panel();
            this.btnClear2 = new System.Windows.Forms.Button();
            this.btnImport2 = new System.Windows.Forms.Button();
            this.lblCurrentResource = new System.Windows.Forms.Label();
            this.rbLocal = new System.Windows.Forms.RadioButton();
            this.rbProject = new System.Windows.Forms.RadioButton();
            this.cmbProjectResx = new System.Windows.Forms.ComboBox();
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.previewPictureBox = new System.Windows.Forms.PictureBox();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.projectPanel = new System.Windows.Forms.Panel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.localPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.projectPanel.SuspendLayout();
            this.SuspendLayout();

            // 
            // localPanel
            // 
            this.localPanel.Controls.Add(this.btnClear2);
            this.localPanel.Controls.Add(this.btnImport2);
            this.localPanel.Controls.Add(this.lblCurrentResource);
            this.localPanel.Location = new System.Drawing.Point(6, 46);
            this.localPanel.Name = "localPanel";
            this.localPanel.Size = new System.Drawing.Size(387, 70);
            this.localPanel.TabIndex = 0;

            // 
            // btnClear2
            // 
            this.btnClear2.Location = new System.Drawing.Point(292, 33);
            this.btnClear2.Name = "btnClear2";
            this.btnClear2.Size = new System.Drawing.Size(90, 30);
            this.btnClear2.TabIndex = 8;
            this.btnClear2.Text = "清除";
            this.btnClear2.Click += new System.EventHandler(this.OnBtnClearClick);

            // 
            // btnImport2
            // 
            this.btnImport2.Location = new System.Drawing.Point(16, 33);
            this.btnImport2.Name = "btnImport2";
            this.btnImport2.Size = new System.Drawing.Size(110, 30);
            this.btnImport2.TabIndex = 7;
            this.btnImport2.Text = "导入资源...";
            this.btnImport2.Click += new System.EventHandler(this.BtnImport_Click);

            // 
            // lblCurrentResource
            // 
            this.lblCurrentResource.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblCurrentResource.ForeColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.lblCurrentResource.Location = new System.Drawing.Point(16, 4);
            this.lblCurrentResource.Name = "lblCurrentResource";
            this.lblCurrentResource.Size = new System.Drawing.Size(366, 20);
            this.lblCurrentResource.TabIndex = 1;
            this.lblCurrentResource.Text = "当前资源: (none)";
            this.lblCurrentResource.AutoEllipsis = true;
            this.lblCurrentResource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // 
            // rbLocal
            // 
            this.rbLocal.Checked = true;
            this.rbLocal.Location = new System.Drawing.Point(6, 22);
            this.rbLocal.Name = "rbLocal";
            this.rbLocal.Size = new System.Drawing.Size(200, 22);
            this.rbLocal.TabIndex = 0;
            this.rbLocal.TabStop = true;
            this.rbLocal.Text = "本地资源";
            this.rbLocal.CheckedChanged += new System.EventHandler(this.OnRbLocalCheckedChanged);

            // 
            // rbProject
            // 
            this.rbProject.Location = new System.Drawing.Point(6, 130);
            this.rbProject.Name = "rbProject";
            this.rbProject.Size = new System.Drawing.Size(130, 22);
            this.rbProject.TabIndex = 1;
            this.rbProject.Text = "项目资源";
            this.rbProject.CheckedChanged += new System.EventHandler(this.OnRbProjectCheckedChanged);

            // 
            // cmbProjectResx
            // 
            this.cmbProjectResx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProjectResx.Location = new System.Drawing.Point(16, 8);
            this.cmbProjectResx.Name = "cmbProjectResx";
            this.cmbProjectResx.Size = new System.Drawing.Size(366, 20);
            this.cmbProjectResx.TabIndex = 3;
            this.cmbProjectResx.SelectedIndexChanged += new System.EventHandler(this.OnProjectResxSelected);

            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeader1 });
            this.listView.FullRowSelect = true;
            this.listView.HideSelection = false;
            this.listView.Location = new System.Drawing.Point(16, 39);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(366, 208);
            this.listView.TabIndex = 2;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.ListView_SelectedIndexChanged);
            this.listView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnListViewMouseDoubleClick);

            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "资源名称";
            this.columnHeader1.Width = 330;

            // 
            // previewPictureBox
            // 
            this.previewPictureBox.BackColor = System.Drawing.Color.White;
            this.previewPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.previewPictureBox.Location = new System.Drawing.Point(417, 12);
            this.previewPictureBox.Name = "previewPictureBox";
            this.previewPictureBox.Size = new System.Drawing.Size(335, 455);
            this.previewPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.previewPictureBox.TabIndex = 3;
            this.previewPictureBox.TabStop = false;

            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(16, 253);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(110, 30);
            this.btnImport.TabIndex = 4;
            this.btnImport.Text = "导入资源...";
            this.btnImport.Click += new System.EventHandler(this.BtnImport_Click);

            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(129, 253);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(90, 30);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Text = "删除资源";
            this.btnDelete.Click += new System.EventHandler(this.OnBtnDeleteClick);

            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(292, 253);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(90, 30);
            this.btnClear.TabIndex = 6;
            this.btnClear.Text = "清除";
            this.btnClear.Click += new System.EventHandler(this.OnBtnClearClick);

            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(596, 473);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 30);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "确定";
            this.btnOK.Click += new System.EventHandler(this.OnBtnOKClick);

            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(677, 473);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 30);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "取消";

            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.projectPanel);
            this.groupBox1.Controls.Add(this.rbProject);
            this.groupBox1.Controls.Add(this.rbLocal);
            this.groupBox1.Controls.Add(this.localPanel);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(399, 455);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "资源上下文";

            // 
            // projectPanel
            // 
            this.projectPanel.Controls.Add(this.listView);
            this.projectPanel.Controls.Add(this.btnDelete);
            this.projectPanel.Controls.Add(this.cmbProjectResx);
            this.projectPanel.Controls.Add(this.btnImport);
            this.projectPanel.Controls.Add(this.btnClear);
            this.projectPanel.Enabled = false;
            this.projectPanel.Location = new System.Drawing.Point(6, 155);
            this.projectPanel.Name = "projectPanel";
            this.projectPanel.Size = new System.Drawing.Size(387, 291);
            this.projectPanel.TabIndex = 7;

            // 
            // statusStrip1
            // 
            this.statusStrip1.Location = new System.Drawing.Point(0, 511);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(764, 22);
            this.statusStrip1.TabIndex = 10;
            this.statusStrip1.Text = "statusStrip1";

            // 
            // SvgResourceDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(764, 533);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.previewPictureBox);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SvgResourceDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "选择 SVG 资源";
            this.localPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.projectPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Controls created in InitializeComponent. localPanel and projectPanel are the containers
        /// that OnScopeChanged enables and disables as one unit.
        /// </summary>
        private System.Windows.Forms.Panel localPanel;
        private System.Windows.Forms.RadioButton rbLocal;
        private System.Windows.Forms.RadioButton rbProject;
        private System.Windows.Forms.ComboBox cmbProjectResx;
        private System.Windows.Forms.Label lblCurrentResource;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.PictureBox previewPictureBox;
        private System.Windows.Forms.Button btnImport, btnDelete, btnClear, btnOK, btnCancel;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button btnClear2;
        private System.Windows.Forms.Button btnImport2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel projectPanel;
        private System.Windows.Forms.StatusStrip statusStrip1;
    }
}

// The IMan-VBScript language of 047's ScriptEditor (loaded by Components/Editor/ImanMonacoInterop.cs over BlazorMonaco's
// global `monaco`): its tokens and two themes, completion of the function catalogue and of a record's fields, the syntax
// markers, the single-line mode and the theme switch.
const LANGUAGE_ID = 'imanvbscript';
const THEME_ID = 'imanvbscript-theme';
const DARK_THEME_ID = 'imanvbscript-theme-dark';
const MARKER_OWNER = 'imanvbscript';
let catalogue = [];
const fieldEnabled = new Map();

function editorById(id) {
    return monaco.editor.getEditors().find(e => e.getContainerDomNode().id === id);
}

function editorIdOf(model) {
    const editor = monaco.editor.getEditors().find(e => e.getModel() === model);
    return editor ? editor.getContainerDomNode().id : null;
}

export function registerLanguage() {
    if (monaco.languages.getLanguages().some(l => l.id === LANGUAGE_ID)) return;
    monaco.languages.register({ id: LANGUAGE_ID });
    monaco.languages.setMonarchTokensProvider(LANGUAGE_ID, {
        ignoreCase: true,
        keywords: ['and', 'byref', 'byval', 'call', 'case', 'const', 'dim', 'do', 'each', 'else', 'elseif', 'empty', 'end',
            'exit', 'false', 'for', 'function', 'if', 'in', 'is', 'loop', 'mod', 'next', 'not', 'nothing', 'null', 'or',
            'redim', 'select', 'set', 'step', 'sub', 'then', 'to', 'true', 'until', 'wend', 'while', 'xor'],
        tokenizer: {
            root: [
                [/'.*$/, 'comment'],
                [/rem\b.*$/, 'comment'],
                [/"([^"]|"")*"/, 'string'],
                [/\[[^\]]*\]/, 'variable'],
                [/\d+(\.\d+)?/, 'number'],
                [/[a-zA-Z_]\w*/, { cases: { '@keywords': 'keyword', '@default': 'identifier' } }]
            ]
        }
    });
    monaco.editor.defineTheme(THEME_ID, { base: 'vs', inherit: true, rules: [], colors: {} });
    monaco.editor.defineTheme(DARK_THEME_ID, { base: 'vs-dark', inherit: true, rules: [], colors: {} });
}

export function setCatalogue(functions) {
    catalogue = functions || [];
}

export function registerProviders(reference) {
    monaco.languages.registerCompletionItemProvider(LANGUAGE_ID, {
        provideCompletionItems: async (model, position) => {
            const word = model.getWordUntilPosition(position);
            const range = { startLineNumber: position.lineNumber, endLineNumber: position.lineNumber, startColumn: word.startColumn, endColumn: word.endColumn };
            const suggestions = catalogue.map(f => ({
                label: f.name,
                kind: monaco.languages.CompletionItemKind.Function,
                insertText: f.isParenless ? f.name : f.name + '(' + (f.arguments || []).map(a => a.name).join(', ') + ')',
                detail: f.source,
                documentation: f.description || '',
                range
            }));
            const id = editorIdOf(model);
            if (id && fieldEnabled.get(id)) {
                const fields = await reference.invokeMethodAsync('GetFieldsAsync', id);
                for (const field of fields || []) {
                    suggestions.push({ label: '[' + field.name + ']', kind: monaco.languages.CompletionItemKind.Field, insertText: '[' + field.name + ']', detail: field.type || '', range });
                }
            }
            return { suggestions };
        }
    });
    monaco.languages.registerHoverProvider(LANGUAGE_ID, {
        provideHover: (model, position) => {
            const word = model.getWordAtPosition(position);
            const entry = word && catalogue.find(f => f.name.toLowerCase() === word.word.toLowerCase());
            if (!entry) return null;
            const signature = entry.name + (entry.isParenless ? '' : '(' + (entry.arguments || []).map(a => a.isOptional ? '[' + a.name + ']' : a.name).join(', ') + ')');
            return { contents: [{ value: '**' + signature + '**' }, { value: entry.description || entry.source || '' }] };
        }
    });
}

export function configureSingleLine(editorId) {
    const editor = editorById(editorId);
    if (!editor) return;
    editor.updateOptions({ lineNumbers: 'off', minimap: { enabled: false }, scrollBeyondLastLine: false, folding: false, glyphMargin: false, wordWrap: 'off' });
    editor.addCommand(monaco.KeyCode.Enter, () => { });
}

export function setMarkers(editorId, markers) {
    const editor = editorById(editorId);
    if (editor) monaco.editor.setModelMarkers(editor.getModel(), MARKER_OWNER, markers);
}

export function clearMarkers(editorId) {
    const editor = editorById(editorId);
    if (editor) monaco.editor.setModelMarkers(editor.getModel(), MARKER_OWNER, []);
}

export function setFieldEnabled(editorId, enabled) {
    fieldEnabled.set(editorId, enabled);
}

export function setEditorTheme(dark) {
    monaco.editor.setTheme(dark ? DARK_THEME_ID : THEME_ID);
}

export function unregisterEditor(editorId) {
    fieldEnabled.delete(editorId);
}

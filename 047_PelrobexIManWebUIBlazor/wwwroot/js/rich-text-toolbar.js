// The rich text body's helpers (047 MergeFieldRichTextBody): what is typed is saved once typing pauses (the editor
// hands its HTML back as it loses focus), and the toolbar shows all its items rather than folding them away.
const IDLE_SAVE_MILLISECONDS = 2000;
const timers = new Map();

export function restartIdleSaveOnInput(id) {
    const root = document.getElementById(id);
    const area = root && root.querySelector('[contenteditable]');
    if (!area) return;
    area.addEventListener('input', () => {
        clearTimeout(timers.get(id));
        timers.set(id, setTimeout(() => area.dispatchEvent(new FocusEvent('blur')), IDLE_SAVE_MILLISECONDS));
    });
}

export function expandToolbar(id) {
    const root = document.getElementById(id);
    const toolbar = root && root.querySelector('.e-toolbar');
    if (toolbar) toolbar.classList.add('e-extended-toolbar');
}

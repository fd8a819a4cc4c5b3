// The app's browser helpers (window.Pelrobex) that its components call by name: sidebar and setup panel, theme,
// antiforgery token, window resize, field selects, the field mapping grid's find, anchors. Blazor loads this file as the assembly's JavaScript initializer, so the proxy's
// host page (028 _Host) needs no script tag for it.
const SIDEBAR_COLLAPSED = 'sidebar-collapsed';
const SETUP_PANEL_OPEN = 'setup-panel-open';
const SIDEBAR_KEY = 'pelrobex-sidebar-collapsed';
const THEME_KEY = 'pelrobex-theme';
const darkQuery = window.matchMedia ? window.matchMedia('(prefers-color-scheme: dark)') : null;
const themeSubscribers = [];
const resizeSubscribers = new Map();

function appliedTheme(preference) {
    return preference === 'dark' || (preference === 'system' && darkQuery && darkQuery.matches) ? 'dark' : 'light';
}

function applyTheme(preference) {
    const applied = appliedTheme(preference);
    document.documentElement.setAttribute('data-theme', applied);
    themeSubscribers.forEach(reference => reference.invokeMethodAsync('NotifyAppliedChanged', applied));
    return applied;
}

window.Pelrobex = window.Pelrobex || {};

window.Pelrobex.SidebarManager = {
    initialize() {
        document.body.classList.toggle(SIDEBAR_COLLAPSED, localStorage.getItem(SIDEBAR_KEY) === 'true');
    },
    // collapsed: true hides the sidebar
    setSidebarState(collapsed) {
        localStorage.setItem(SIDEBAR_KEY, String(collapsed));
        document.body.classList.toggle(SIDEBAR_COLLAPSED, collapsed);
    },
    // returns whether the sidebar is now collapsed
    toggleSidebar() {
        const collapsed = !document.body.classList.contains(SIDEBAR_COLLAPSED);
        this.setSidebarState(collapsed);
        return collapsed;
    },
    showSetupPanel() { document.body.classList.add(SETUP_PANEL_OPEN); },
    hideSetupPanel() { document.body.classList.remove(SETUP_PANEL_OPEN); }
};

window.Pelrobex.Theme = {
    subscribe(reference) { themeSubscribers.push(reference); },
    getPreference() { return localStorage.getItem(THEME_KEY); },
    // stores the preference and returns the theme applied (light or dark)
    setPreference(preference) {
        localStorage.setItem(THEME_KEY, preference);
        return applyTheme(preference);
    }
};

if (darkQuery) {
    darkQuery.addEventListener('change', () => {
        const preference = localStorage.getItem(THEME_KEY);
        if (preference === 'system') applyTheme(preference);
    });
}

window.Pelrobex.AntiForgery = {
    // the request token the host page wrote (@Html.AntiForgeryToken); its cookies are HttpOnly
    getToken() {
        const input = document.querySelector('input[name="__RequestVerificationToken"]');
        return input ? input.value : null;
    }
};

window.Pelrobex.WindowResize = {
    subscribe(id, reference) {
        const handler = () => reference.invokeMethodAsync('OnExplorerWindowResized');
        resizeSubscribers.set(id, handler);
        window.addEventListener('resize', handler);
    },
    unsubscribe(id) {
        const handler = resizeSubscribers.get(id);
        if (handler) window.removeEventListener('resize', handler);
        resizeSubscribers.delete(id);
    }
};

// The two-factor setup page's QR code of the authenticator address, drawn as SVG into the element by the page's id
// with js/qrcode.js (qrcode-generator), loaded on first use.
window.Pelrobex.QrCode = {
    async generate(elementId, text) {
        if (!window.qrcode) {
            await new Promise((resolve, reject) => {
                const script = document.createElement('script');
                script.src = 'js/qrcode.js';
                script.onload = resolve;
                script.onerror = reject;
                document.head.appendChild(script);
            });
        }
        const code = window.qrcode(0, 'M');
        code.addData(text);
        code.make();
        const element = document.getElementById(elementId);
        if (element) element.innerHTML = code.createSvgTag(4, 0);
    }
};

// The field selects' data sources (lists an editor keeps in the browser under its own key, e.g. a DB writer's tables
// and columns): set and removed by key.
const fieldSelectDataSources = new Map();

// A field select (Ej2FieldSelect) is its input with a datalist of its data source's items, shown by their text field
// (group first) and handed back by their value field; a typed text that names no item is refused unless the select
// allows custom values, an empty one unless it allows empty.
const fieldSelects = new Map();

function fieldSelectItems(select) {
    const { valueField, textField, groupField } = select.cfg;
    return (fieldSelectDataSources.get(select.key) || []).map(item => typeof item === 'object' && item !== null
        ? { value: String(item[valueField || 'value'] ?? ''), text: String(item[textField || valueField || 'text'] ?? ''), group: groupField ? item[groupField] : null }
        : { value: String(item), text: String(item), group: null });
}

function drawFieldSelect(select) {
    select.list.replaceChildren(...fieldSelectItems(select).map(item => {
        const option = document.createElement('option');
        option.value = item.text;
        if (item.group) option.label = item.group + ': ' + item.text;
        return option;
    }));
    const shown = fieldSelectItems(select).find(item => item.value === select.value);
    select.input.value = shown ? shown.text : (select.value ?? '');
}

window.Pelrobex.Ej2FieldSelect = Object.assign(window.Pelrobex.Ej2FieldSelect || {}, {
    setDataSource(key, items) {
        fieldSelectDataSources.set(key, items || []);
        fieldSelects.forEach(select => { if (select.key === key) drawFieldSelect(select); });
    },
    removeDataSource(key) { fieldSelectDataSources.delete(key); },
    init(id, key, cfg, reference) {
        const input = document.getElementById(id);
        if (!input) return;
        const list = document.createElement('datalist');
        list.id = id + '_list';
        input.after(list);
        input.setAttribute('list', list.id);
        input.disabled = !cfg.enabled;
        if (cfg.popupHeight) list.style.maxHeight = cfg.popupHeight;
        const select = { input, list, key, cfg, value: cfg.value ?? null };
        select.onChange = () => {
            const text = input.value;
            const item = fieldSelectItems(select).find(i => i.text === text || i.value === text);
            const value = item ? item.value : (text === '' ? (cfg.allowEmpty ? null : undefined) : (cfg.allowCustom ? text : undefined));
            if (value === undefined) { drawFieldSelect(select); return; }
            select.value = value;
            reference.invokeMethodAsync('OnValueChanged', value);
        };
        input.addEventListener('change', select.onChange);
        fieldSelects.set(id, select);
        drawFieldSelect(select);
    },
    setValue(id, value) {
        const select = fieldSelects.get(id);
        if (select) { select.value = value ?? null; drawFieldSelect(select); }
    },
    setEnabled(id, enabled) {
        const select = fieldSelects.get(id);
        if (select) select.input.disabled = !enabled;
    },
    destroy(id) {
        const select = fieldSelects.get(id);
        if (!select) return;
        select.input.removeEventListener('change', select.onChange);
        select.list.remove();
        fieldSelects.delete(id);
    }
});

// The field mapping grid's find strip keeps its focus across the grid's refresh, and the found row is scrolled into
// view once the grid has drawn it.
const findFocus = new WeakMap();

window.Pelrobex.FieldMapping = {
    captureFindFocus(root) {
        const active = document.activeElement;
        const inFind = !!(root && active && active.closest && active.closest('.field-mapping-find') && root.contains(active));
        if (inFind) findFocus.set(root, { className: active.className, start: active.selectionStart, end: active.selectionEnd });
        else if (root) findFocus.delete(root);
        return inFind;
    },
    restoreFindFocus(root) {
        const saved = root && findFocus.get(root);
        if (!saved) return;
        const element = Array.from(root.querySelectorAll('.field-mapping-find *')).find(e => e.className === saved.className);
        if (!element) return;
        element.focus();
        if (typeof saved.start === 'number' && element.setSelectionRange) element.setSelectionRange(saved.start, saved.end);
    },
    scrollRowIntoView(root, selector) {
        const row = root && root.querySelector(selector);
        if (!row) return false;
        row.scrollIntoView({ block: 'nearest' });
        return true;
    }
};

// In-page anchors (a form's section links, a location's #fragment): the element by that id scrolled into view.
window.Pelrobex.AnchorNavigation = {
    scrollToId(id) {
        const element = document.getElementById(id);
        if (element) element.scrollIntoView({ behavior: 'smooth', block: 'start' });
    }
};

// A hidden input (a certificate file picker) opened by its id, as a click on it would.
window.Pelrobex.Element = {
    clickById(id) {
        const element = document.getElementById(id);
        if (element) element.click();
    }
};

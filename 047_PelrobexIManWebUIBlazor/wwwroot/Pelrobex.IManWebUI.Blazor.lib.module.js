// The app's browser helpers (window.Pelrobex) that its components call by name: sidebar and setup panel, theme,
// antiforgery token, window resize. Blazor loads this file as the assembly's JavaScript initializer, so the proxy's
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

window.Pelrobex.Ej2FieldSelect = Object.assign(window.Pelrobex.Ej2FieldSelect || {}, {
    setDataSource(key, items) { fieldSelectDataSources.set(key, items || []); },
    removeDataSource(key) { fieldSelectDataSources.delete(key); }
});

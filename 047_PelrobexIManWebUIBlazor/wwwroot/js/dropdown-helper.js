// The Options tab's integration drop-down (047 Pages/Design/Options): a pick of the already selected item still
// tells the page (SelectedIntegrationChanged), and the shown text follows a changed description.
const handlers = new Map();

export function setup(id, reference) {
    const host = document.getElementById(id);
    if (!host) return;
    const handler = e => {
        const item = e.target.closest('[data-value]');
        if (item) reference.invokeMethodAsync('SelectedIntegrationChanged', item.getAttribute('data-value'));
    };
    host.addEventListener('click', handler);
    handlers.set(id, handler);
}

export function refreshSelectedText(id, text) {
    const host = document.getElementById(id);
    const input = host && (host.matches('input') ? host : host.querySelector('input'));
    if (input) input.value = text;
}

export function teardown() {
    handlers.forEach((handler, id) => {
        const host = document.getElementById(id);
        if (host) host.removeEventListener('click', handler);
    });
    handlers.clear();
}

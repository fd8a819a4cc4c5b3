// The Design page's tab strip (047 Pages/Design): keeps the selected tab's header in view as transform tabs are
// added, and stops doing so when the page leaves.
let observer = null;

export function createTabManager() {
    const header = document.querySelector('.design-page .e-tab-header');
    if (!header || observer) return;
    observer = new MutationObserver(() => {
        const active = header.querySelector('.e-active');
        if (active && active.scrollIntoView) active.scrollIntoView({ block: 'nearest', inline: 'nearest' });
    });
    observer.observe(header, { childList: true, subtree: true, attributes: true, attributeFilter: ['class'] });
}

export function destroyTabManager() {
    if (observer) observer.disconnect();
    observer = null;
}

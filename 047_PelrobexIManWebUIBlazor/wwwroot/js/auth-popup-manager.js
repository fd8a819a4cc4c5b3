// The authorisation popup of AuthorisationButton: opened focused, watched until it closes (the button is then told,
// unless a broadcast result came first), released with the button.
let authWindow = null;
let watch = null;

export function openFocusAuthWindow(url, dotNetReference) {
    releaseAuthWindow();
    authWindow = window.open(url, "pelrobex-authorisation", "width=600,height=700");
    if (!authWindow) {
        return false;
    }
    authWindow.focus();
    watch = setInterval(() => {
        if (authWindow && authWindow.closed) {
            clearInterval(watch);
            watch = null;
            authWindow = null;
            dotNetReference.invokeMethodAsync("AuthObjectChanged");
        }
    }, 500);
    return true;
}

export function releaseAuthWindow() {
    if (watch) {
        clearInterval(watch);
        watch = null;
    }
    authWindow = null;
}

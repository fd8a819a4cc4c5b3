// The job viewer's scrolling (047 Pages/Schedule/JobViewer): follow the newest summary entry, jump to a transform's
// first detail row.
export function scrollToBottom(element) {
    if (element) element.scrollTop = element.scrollHeight;
}

export function scrollToDetailSection(element) {
    if (element) element.scrollIntoView({ behavior: 'smooth', block: 'start' });
}

export function scrollToEntry(element, index) {
    if (!element || index < 0) return;
    const rows = element.querySelectorAll('tbody tr');
    const row = rows[Math.min(index, rows.length - 1)];
    if (row) row.scrollIntoView({ behavior: 'smooth', block: 'center' });
}

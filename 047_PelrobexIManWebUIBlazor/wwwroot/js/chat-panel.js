// The Design page's chat panel (047 Pages/Design/Chat): keeps the newest message in view.
export function scrollToBottom(element) {
    if (element) element.scrollTop = element.scrollHeight;
}

// The browser side of AsynchronousSessionAuditorModule: polls "/.formsauthticket" (forms ticket expiry) or
// "/.aspnetsession" (session expiry), both answered as epoch milliseconds (0: none), and hands the value to the
// page's callback; reinitiateSession touches the session so its timeout counts from now.
var AsynchronousSessionAuditor = {
    formsAuthAuditKey: '.formsauthticket',
    aspSessionAuditKey: '.aspnetsession',
    pollInterval: 60000,

    init: function (auditKey, callback) {
        var check = function () {
            jQuery.ajax({ url: '/' + auditKey, cache: false }).done(function (value) {
                if (parseFloat(value) > 0)
                    callback(value);
            });
        };
        check();
        window.setInterval(check, AsynchronousSessionAuditor.pollInterval);
    },

    reinitiateSession: function () {
        jQuery.ajax({ url: window.location.href, cache: false });
    }
};

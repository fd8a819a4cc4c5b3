// commonfunctions.js: one of the site's shared client scripts that the master page (IntManAdmin.Master) merges into
// its composite script. The pages written so far call nothing of it; it is served so the composite script loads.

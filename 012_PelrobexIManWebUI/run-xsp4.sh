#!/usr/bin/env bash
# Builds 012 (net48), assembles the WebForms site's folder and starts it under Mono's xsp4.
#   012_PelrobexIManWebUI/run-xsp4.sh [port]         the site at "/" over plain HTTP on 127.0.0.1 (default port 8090)
#   012_PelrobexIManWebUI/run-xsp4.sh --iman [port]  as IIS holds it behind 028's /IMan route: the application /IMan
#       over HTTPS with the install's HTTPS certificate (WebHosting store under $PELROBEX_CERT_STORE, README setup), for
#       the certificate's host name, on port 44304 (089's WebConstants.IManIISWebUIPort) unless port names another
# The site folder is $SITE_DIR (default /tmp/pelrobex-iman).
# The database is the SQL Server stand-in (stubs/SqlServer/start.sh); the site reads config.xml through Mono's
# registry as the README's setup writes it. SITE_NO_DB=1 skips starting the stand-in (a test starts its own).
# Debian's xsp4 (4.2) stops at start on Mono 6.8 (mono/mono#18500), so the site is served by stubs/Xsp4Host, which
# runs the folder on Mono's ASP.NET runtime as xsp4 does; with a working xsp4, XSP=xsp4 uses it instead.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
root="$(dirname "$here")"
iman=""
if [ "${1:-}" = --iman ]; then iman=1; shift; fi
port="${1:-}"
site="${SITE_DIR:-/tmp/pelrobex-iman}"

if [ -z "${SITE_NO_BUILD:-}" ]; then
  dotnet build "$here/Pelrobex.IManWebUI.csproj" -m:3 -nologo -v q -clp:ErrorsOnly
  dotnet build "$root/stubs/Xsp4Host/Xsp4Host.csproj" -nologo -v q -clp:ErrorsOnly
  dotnet build "$root/070_ASP/App_Web_IManWebUI.csproj" -m:3 -nologo -v q -clp:ErrorsOnly
fi
[ -n "${SITE_NO_DB:-}" ] || bash "$root/stubs/SqlServer/start.sh"

mkdir -p "$site/bin"
cp "$here"/bin/Debug/net48/*.dll "$here"/bin/Debug/net48/*.exe "$root/stubs/Xsp4Host/bin/Debug/net48/Xsp4Host.exe" "$site/bin/"
cp "$root"/070_ASP/bin/Debug/net48/App_Web_IManWebUI.dll "$root"/070_ASP/precompiled/*.compiled "$site/bin/"
cp "$root"/070_ASP/precompiled/PrecompiledApp.config "$here"/site/web.config "$here"/site/Global.asax "$site/"
# 070's markup files at the paths the pages name: the site folder (Setup, Test, Upload, MemberPages, PreviewGrid)
# found in their tree path, else the root; the VBScript evaluator control in VBScriptEvaluator/. Mono's System.Web has
# no ValidateRequestMode (request validation is off in web.config), so that attribute is dropped from the copies.
(cd "$root/070_ASP/src" && find . -name '*.aspx' -o -name '*.ascx') | while read -r file; do
  dir=""
  for folder in Setup Test Upload MemberPages PreviewGrid; do case "$file" in */$folder/*) dir="$folder/" ;; esac; done
  case "$file" in *VBScriptEvaluatorControl.ascx) dir="VBScriptEvaluator/" ;; esac
  mkdir -p "$site/$dir"
  sed 's/ ValidateRequestMode="[A-Za-z]*"//' "$root/070_ASP/src/$file" > "$site/$dir$(basename "$file")"
done
# the markup written for pages with neither a precompiled class nor a 070 markup file, and the static files they name
cp -r "$here"/site/markup/. "$here"/site/static/. "$site/"
# A precompiled site keeps a file at each precompiled page's path (aspnet_compiler leaves a marker there); Mono's
# BuildManager finds its virtual paths through them (FixVirtualPaths), and a markup page that registers a precompiled
# control or names a precompiled master builds that file too (Mono compiles a markup page's dependencies from their
# files), so each (070_ASP/precompiled/site) holds one directive whose base is the precompiled class.
cp -rn "$root"/070_ASP/precompiled/site/. "$site/"
# jQuery 3.6.1, which the pages load from jscript/ (as jquery-3.6.1.min.js and jquery.min.js), is Debian's libjs-jquery (the same version)
mkdir -p "$site/jscript"
for name in jquery-3.6.1.min.js jquery.min.js; do
  [ -f /usr/share/javascript/jquery/jquery.min.js ] && cp /usr/share/javascript/jquery/jquery.min.js "$site/jscript/$name"
done

export ASPNETCORE_ENVIRONMENT="${ASPNETCORE_ENVIRONMENT:-Development}" MONO_IOMAP=all
[ -n "$iman" ] && exec mono "$site/bin/Xsp4Host.exe" --vpath /IMan --https ${port:+--port "$port"} --root "$site"
[ "${XSP:-}" = xsp4 ] && exec xsp4 --port "${port:-8090}" --root "$site" --nonstop
exec mono "$site/bin/Xsp4Host.exe" --port "${port:-8090}" --root "$site"

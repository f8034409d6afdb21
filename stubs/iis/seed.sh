#!/bin/sh
# The IIS stand-in, seeded by the start (seed.sh RUNTIME): what an IIS install leaves on Windows, in Mono's
# registry (HKLM\SOFTWARE\Microsoft\InetStp: version and InstallPath = RUNTIME/iis; the .NET versions under
# NET Framework Setup\NDP) and InstallPath\config\applicationHost.config (one sample site). The service W3SVC
# is in stubs/bin/sc's table.
RUN="$1"
REG=/etc/mono/registry/LocalMachine/software/microsoft
NDP="$REG/net framework setup/ndp"
mkdir -p "$REG/inetstp" "$NDP/v2.0.50727" "$NDP/v4/full" "$RUN/iis/config" "$RUN/iis/wwwroot" "$RUN/iis/logs"
cat > "$REG/inetstp/values.xml" <<XML
<values>
<value name="MajorVersion" type="int">7</value>
<value name="MinorVersion" type="int">5</value>
<value name="VersionString" type="string">Version 7.5</value>
<value name="InstallPath" type="string">$RUN/iis</value>
</values>
XML
for v in v2.0.50727:2.0.50727.4927 v4/full:4.8.04084; do
  printf '<values>\n<value name="Install" type="int">1</value>\n<value name="Version" type="string">%s</value>\n</values>\n' "${v#*:}" >"$NDP/${v%%:*}/values.xml"
done
[ -f "$RUN/iis/config/applicationHost.config" ] || sed "s#@RUN@#$RUN#g" "$(dirname "$0")/applicationHost.config" >"$RUN/iis/config/applicationHost.config"

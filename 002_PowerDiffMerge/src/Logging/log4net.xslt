<?xml version="1.0" encoding="utf-8"?>
<!-- Makes log4net.config from the program's configuration: the log4net section, as it stands. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes" />
  <xsl:template match="/">
    <xsl:copy-of select="configuration/log4net" />
  </xsl:template>
</xsl:stylesheet>

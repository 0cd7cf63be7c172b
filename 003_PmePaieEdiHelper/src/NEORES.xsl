<?xml version="1.0" encoding="UTF-8"?>
<!-- Renders a NEORes report as readable HTML; codes are turned into their labels through the file named by path_fichier_transcos. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="UTF-8"/>
  <xsl:param name="path_fichier_transcos"/>
  <xsl:variable name="transcos" select="document($path_fichier_transcos)/transcos"/>
  <xsl:template match="/neores">
    <html>
      <body>
        <h1>Bilan NEORes</h1>
        <p>SIRET <xsl:value-of select="declaration/@siret"/>, période <xsl:value-of select="declaration/@periode"/> : <xsl:value-of select="$transcos/transco[@type='etat' and @code=current()/declaration/@etat]"/></p>
        <table>
          <tr><th>Rubrique</th><th>Gravité</th><th>Message</th></tr>
          <xsl:for-each select="anomalie">
            <tr>
              <td><xsl:value-of select="@rubrique"/></td>
              <td><xsl:value-of select="$transcos/transco[@type='gravite' and @code=current()/@gravite]"/></td>
              <td><xsl:value-of select="."/></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>

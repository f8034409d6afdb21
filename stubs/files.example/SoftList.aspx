<?xml version="1.0" encoding="utf-8"?>
<!-- Stands in for the vendor's resource center soft list (http://files.example/SoftList.aspx): one Soft
     per package; Url is the package the start builds from stubs/resource-center/<Id>, Service the
     Windows service its install step registers. -->
<SoftList>
  <Soft Id="nginx" Name="Nginx" Version="1.22.1" Publisher="nginx.org" Service="nginx" Url="http://files.example/packages/nginx.zip" />
  <Soft Id="apache" Name="Apache HTTP Server" Version="2.4" Publisher="Apache Software Foundation" Service="Apache2.4" Url="http://files.example/packages/apache.zip" />
  <Soft Id="php" Name="PHP" Version="8.2" Publisher="The PHP Group" Url="http://files.example/packages/php.zip" />
  <Soft Id="phpmyadmin" Name="phpMyAdmin" Version="5.2.1" Publisher="phpMyAdmin" Url="http://files.example/packages/phpmyadmin.zip" />
  <Soft Id="zend" Name="Zend Guard Loader" Version="3.3" Publisher="Zend Technologies" Url="http://files.example/packages/zend.zip" />
  <Soft Id="servu" Name="Serv-U" Version="6.4.0.6" Publisher="RhinoSoft" Service="Serv-U" Url="http://files.example/packages/servu.zip" />
</SoftList>

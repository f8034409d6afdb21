<?php
/* config.inc.php of the resource center's phpMyAdmin package (phpMyAdmin's own) */
$cfg['blowfish_secret'] = 'knight';
$i = 1;
$cfg['Servers'][$i]['auth_type'] = 'cookie';
$cfg['Servers'][$i]['host'] = '127.0.0.1';

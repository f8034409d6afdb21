<?php
/* index.php of the resource center's phpMyAdmin package: stands in for phpMyAdmin's login page */
echo 'phpMyAdmin 5.2.1';

CREATE TABLE Book (id INTEGER PRIMARY KEY, locale_id INTEGER, isbn TEXT, title TEXT, datamatrix_prefix TEXT, cover_link TEXT);
CREATE TABLE Page (id INTEGER PRIMARY KEY, book_id INTEGER, pagenumber INTEGER, datamatrix TEXT, marker_xml TEXT, marker_dat TEXT,
  media_content_type TEXT, media_name TEXT, media_link_android TEXT, media_link_ios TEXT, media_link_wp TEXT,
  media_size_android REAL, media_size_ios REAL, media_size_wp REAL, media_md5_android TEXT, media_md5_ios TEXT, media_md5_wp TEXT);
INSERT INTO Book VALUES
  (1, 1, '9789630000011', 'Naprendszer', 'NR-', '{URL}naprendszer.png'),
  (2, 1, '9789630000028', 'Vulkánok', 'VK-', '{URL}vulkanok.png');
INSERT INTO Page VALUES
  (1, 1, 12, 'NR-12', '{URL}naprendszer12.xml', '{URL}naprendszer12.dat', 'UNITY', 'A Naprendszer', '{URL}naprendszer12.unity3d', '{URL}naprendszer12.unity3d', '{URL}naprendszer12.unity3d', 39, 39, 39, '4d56787726ae0a3bdff17a4fa27afb72', '4d56787726ae0a3bdff17a4fa27afb72', '4d56787726ae0a3bdff17a4fa27afb72'),
  (2, 1, 3, 'NR-03', NULL, NULL, 'WEB', 'Bolygók a weben', '{URL}bolygok.html', '{URL}bolygok.html', '{URL}bolygok.html', 0, 0, 0, NULL, NULL, NULL),
  (3, 1, 7, 'NR-07', NULL, NULL, 'MP3', 'Mese a Napról', '{URL}mese7.mp3', '{URL}mese7.mp3', '{URL}mese7.mp3', 18, 18, 18, 'a877ea9af465b763e8c87636bbcab69b', 'a877ea9af465b763e8c87636bbcab69b', 'a877ea9af465b763e8c87636bbcab69b'),
  (4, 1, 20, 'NR-20', NULL, NULL, 'MOVIE', 'A Hold', '{URL}hold20.mp4', '{URL}hold20.mp4', '{URL}hold20.mp4', 17, 17, 17, '7dda62b7bf32708ed52471b98a30d1b3', '7dda62b7bf32708ed52471b98a30d1b3', '7dda62b7bf32708ed52471b98a30d1b3'),
  (5, 2, 5, 'VK-05', '{URL}naprendszer12.xml', '{URL}naprendszer12.dat', 'UNITY', 'A vulkán', '{URL}vulkan5.unity3d', '{URL}vulkan5.unity3d', '{URL}vulkan5.unity3d', 34, 34, 34, '83e7e2650d43c1fc868d3c5282236197', '83e7e2650d43c1fc868d3c5282236197', '83e7e2650d43c1fc868d3c5282236197'),
  (6, 2, 9, 'VK-09', NULL, NULL, 'WEB', 'Vulkánok a weben', '{URL}vulkanok.html', '{URL}vulkanok.html', '{URL}vulkanok.html', 0, 0, 0, NULL, NULL, NULL);

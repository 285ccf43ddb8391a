<?xml version="1.0" encoding="utf-8"?>
<rss version="2.0">
  <channel>
    <title>Johnny Wander</title>
    <link>http://www.johnnywander.com/</link>
    <item><title>Comic III</title><link>http://www.johnnywander.com/comic/iii</link></item>
    <item><title>Comic II</title><link>http://www.johnnywander.com/comic/ii</link></item>
    <item><title>Comic I</title><link>http://www.johnnywander.com/comic/i</link></item>
  </channel>
</rss>

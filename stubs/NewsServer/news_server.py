#!/usr/bin/env python3
# Stand-in for the studio's news server and analytics endpoint, on this machine.
#
#   python3 news_server.py PORT [DATA_FILE]
#
# GET /LatestNews/News.php?game=GAME&sku=SKU  the <news game=... sku=...> element of DATA_FILE
#                                             (default: news.xml beside this file) that matches,
#                                             or an empty <news/>
# GET /collect?...                            records an analytics hit (its query string)
# GET /hits                                   the recorded hits, one query string a line
# Port 0 picks a free port; the first line printed names the address.
import os
import sys
import threading
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

DATA_FILE = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "news.xml")
hits = []
hits_lock = threading.Lock()


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        if url.path == "/LatestNews/News.php":
            query = parse_qs(url.query)
            game, sku = query.get("game", [""])[0], query.get("sku", [""])[0]
            news = ET.Element("news")
            for block in ET.parse(DATA_FILE).getroot().iter("news"):
                if block.get("game") == game and block.get("sku") == sku:
                    news = block
            self.reply(200, "text/xml", ET.tostring(news, encoding="utf-8"))
        elif url.path == "/collect":
            with hits_lock:
                hits.append(url.query)
            self.reply(200, "text/plain", b"ok\n")
        elif url.path == "/hits":
            with hits_lock:
                body = "".join(hit + "\n" for hit in hits)
            self.reply(200, "text/plain", body.encode("utf-8"))
        else:
            self.reply(404, "text/plain", b"not found\n")

    def reply(self, status, content_type, body):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
print("News stand-in listening on http://127.0.0.1:%d" % server.server_port, flush=True)
server.serve_forever()

#!/usr/bin/env python3
"""Stand-in for the maker's update server (share.raldevik.example), which can't be had here.

Answers GET http://share.raldevik.example/Update.html, sent to it as to an HTTP proxy,
with the latest version it was started with, on 127.0.0.1 only.
Usage: python3 stubs/update-server.py VERSION PORT
"""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlsplit


class UpdateHandler(BaseHTTPRequestHandler):
    def do_GET(self):
        if urlsplit(self.path).path != "/Update.html":
            self.send_error(404)
            return
        body = sys.argv[1].encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", int(sys.argv[2])), UpdateHandler).serve_forever()

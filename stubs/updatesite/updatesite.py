# Stand-in for the program's update site, which can't be had here. An HTTP server on 127.0.0.1 that the
# program reaches as its proxy (http_proxy=http://127.0.0.1:PORT); it serves the files of a folder by host
# and path (FOLDER/updates.example/xmleditorupdate.htm), and 404 for anything that folder doesn't hold.
# Usage: python3 updatesite.py [PORT] [FOLDER], by default 8080 and site/ beside this file.
import http.server, os, sys, urllib.parse

root = os.path.abspath(sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(__file__), "site"))


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        path = os.path.normpath(os.path.join(root, url.hostname or "", url.path.lstrip("/")))
        if not path.startswith(root + os.sep) or not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8080), Handler).serve_forever()

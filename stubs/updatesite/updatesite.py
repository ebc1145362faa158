# Stand-in for the program's update site, which can't be had here. An HTTP server on 127.0.0.1 that the
# program reaches as its proxy (http_proxy=http://127.0.0.1:PORT); it serves the files of a folder by host
# and path (FOLDER/updates.example/xmleditorupdate.htm), and 404 for anything that folder doesn't hold.
# An https request (the installer) comes as CONNECT: the tunnel is served over TLS with cert.pem beside this
# file, a self-signed certificate for www.updates.example made at the first start; Mono trusts it after
# `cert-sync --user stubs/updatesite/cert.pem`.
# Usage: python3 updatesite.py [PORT] [FOLDER], by default 8080 and site/ beside this file.
import http.server, os, ssl, subprocess, sys, urllib.parse

here = os.path.dirname(os.path.abspath(__file__))
root = os.path.abspath(sys.argv[2] if len(sys.argv) > 2 else os.path.join(here, "site"))
cert, key = os.path.join(here, "cert.pem"), os.path.join(here, "key.pem")
if not os.path.isfile(cert):
    subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "365", "-subj", "/CN=www.updates.example",
                    "-addext", "subjectAltName=DNS:www.updates.example", "-keyout", key, "-out", cert], check=True, capture_output=True)
tls = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
tls.load_cert_chain(cert, key)


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        path = os.path.normpath(os.path.join(root, url.hostname or self.headers.get("Host", "").split(":")[0], url.path.lstrip("/")))
        if not path.startswith(root + os.sep) or not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_CONNECT(self):
        self.send_response(200)
        self.end_headers()
        self.request = tls.wrap_socket(self.connection, server_side=True)
        self.setup()
        self.handle()


http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8080), Handler).serve_forever()

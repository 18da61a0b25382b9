# Stand-in for the geo-IP service, reached as an HTTP proxy: every GET gets {"status":"success","countryCode":CC}.
# Usage: python3 stubs/geo_ip.py CC [PORT]
import http.server, json, sys


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        body = json.dumps({"status": "success", "countryCode": sys.argv[1]}).encode()
        self.send_response(200)
        self.end_headers()
        self.wfile.write(body)


http.server.HTTPServer(("127.0.0.1", int(sys.argv[2]) if len(sys.argv) > 2 else 8089), Handler).serve_forever()

# Stand-in for OneSignal's REST API (a push-notification service that can't be reached from here):
# takes the POST of a notification, prints it, and answers as OneSignal does, with an id and the count of recipients.
import json
import sys
import uuid
from http.server import BaseHTTPRequestHandler, HTTPServer


class Notificacoes(BaseHTTPRequestHandler):
    def do_POST(self):
        corpo = json.loads(self.rfile.read(int(self.headers["Content-Length"])))
        print("OneSignal recebeu:", json.dumps(corpo, ensure_ascii=False), flush=True)
        resposta = json.dumps({"id": str(uuid.uuid4()), "recipients": len(corpo.get("include_player_ids") or [])}).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(resposta)))
        self.end_headers()
        self.wfile.write(resposta)


HTTPServer(("127.0.0.1", int(sys.argv[1])), Notificacoes).serve_forever()

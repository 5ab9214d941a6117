# Stand-in for the chat service's bot API, not the service: keeps the text of each
# editMessageText by (chat_id, message_id), prints it when it changes, answers ok.
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs

pinned = {}


class Bot(BaseHTTPRequestHandler):
    def do_POST(self):
        form = parse_qs(self.rfile.read(int(self.headers['Content-Length'])).decode(), keep_blank_values=True)
        if self.path.endswith('/editMessageText'):
            key = (form['chat_id'][0], form['message_id'][0])
            if pinned.get(key) != form['text'][0]:
                pinned[key] = form['text'][0]
                print('Tin ghim %s/%s:\n%s' % (key + (pinned[key],)), flush=True)
        self.send_response(200)
        self.send_header('Content-Type', 'application/json')
        self.end_headers()
        self.wfile.write(b'{"ok":true}')

    def log_message(self, *args):
        pass


HTTPServer(('127.0.0.1', int(sys.argv[1])), Bot).serve_forever()

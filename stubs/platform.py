#!/usr/bin/env python3
"""Stand-in for the school's licensing platform at baseDomain, and for the campus KMS server.

python3 platform.py PORT RECORDS [--kms HOST:PORT] [--server-kms HOST:PORT] [--kms-listen PORT]

On 127.0.0.1:PORT, get_info hands the KMS address (--kms, or --server-kms for kms_type=1) to a
学工号 listed in accounts.txt beside this file and answers code 0 to any other; add_log appends
each report's fields to RECORDS, one JSON line a report. The KMS stand-in on 127.0.0.1:--kms-listen
(0: none) stands in for a licence server, so it refuses every client with 0xC004F042.
"""
import argparse
import json
import os
import socketserver
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, urlsplit

args = argparse.ArgumentParser()
args.add_argument('port', type=int)
args.add_argument('records')
args.add_argument('--kms', default='127.0.0.1:1688')
args.add_argument('--server-kms', default='127.0.0.1:1688')
args.add_argument('--kms-listen', type=int, default=1688)
args = args.parse_args()

with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), 'accounts.txt'), encoding='utf-8') as f:
    accounts = {line.strip() for line in f if line.strip() and not line.startswith('#')}


class Platform(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        query = dict(parse_qsl(url.query))
        if url.path == '/index/Jihuo/get_info.html':
            if query.get('account') in accounts:
                kms = args.server_kms if query.get('kms_type') == '1' else args.kms
                reply = {'code': 1, 'msg': '身份验证通过', 'data': kms}
            else:
                reply = {'code': 0, 'msg': '学工号不存在'}
        elif url.path == '/index/jihuo/add_log.html':
            with open(args.records, 'a', encoding='utf-8') as records:
                records.write(json.dumps(query, ensure_ascii=False) + '\n')
            reply = {'code': 1, 'msg': '记录成功'}
        else:
            self.send_error(404)
            return
        body = json.dumps(reply, ensure_ascii=False).encode('utf-8')
        self.send_response(200)
        self.send_header('Content-Type', 'application/json; charset=utf-8')
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)


class Kms(socketserver.BaseRequestHandler):
    def handle(self):
        try:
            self.request.sendall(b'0xC004F042\r\n')
        except OSError:
            pass  # a client that only tested the port has gone already


if args.kms_listen:
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    kms = socketserver.ThreadingTCPServer(('127.0.0.1', args.kms_listen), Kms)
    threading.Thread(target=kms.serve_forever, daemon=True).start()
ThreadingHTTPServer(('127.0.0.1', args.port), Platform).serve_forever()

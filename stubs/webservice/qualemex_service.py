#!/usr/bin/env python3
"""Stand-in for the Qualemex web service (its v2 API), which this machine cannot reach.

It answers what MiraTix's WebRequestWrapper sends, in the XML that XmlParser reads: the user
(HTTP Basic, by name or e-mail), the user's sets and permissions, items created into a set, the
attachments form and the upload it describes, error reports; and it serves files (the updater's
UpdateInfo.xml and setup). Every API call needs the `apikey` query parameter. Everything received
is written into the --record folder: items/<id>.xml, uploads/<name>, reports/<n>.txt, requests.log.

    python3 qualemex_service.py --port 18080 --api-key qualemex-desktop \
        --user tester:secret:tester@example.com --set Notes --permission private:Private \
        --files /path/to/updates --record /tmp/qualemex-record
"""
import argparse
import base64
import itertools
import mimetypes
import os
import re
import secrets
import tempfile
import threading
import time
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, parse_qsl, quote, unquote, urlsplit


def element(tag, text=None, *children, **attributes):
    node = ET.Element(tag, {k: str(v) for k, v in attributes.items()})
    node.text = text
    node.extend(children)
    return node


def multipart(body, content_type):
    """Fields and files ({name: (filename, bytes)}) of a multipart/form-data body."""
    boundary = b"--" + content_type.split("boundary=", 1)[1].strip('"').encode()
    fields, files = {}, {}
    for part in body.split(boundary)[1:-1]:
        head, _, data = part[2:-2].partition(b"\r\n\r\n")
        head = head.decode("utf-8")
        name = re.search(r'(?<!\w)name="([^"]*)"', head).group(1)
        filename = re.search(r'filename="([^"]*)"', head)
        if filename:
            files[name] = (filename.group(1), data)
        else:
            fields[name] = data.decode("utf-8")
    return fields, files


class Service:
    def __init__(self, args):
        self.api_key = args.api_key
        self.users = []
        for i, spec in enumerate(args.user, 1):
            name, password, email = spec.split(":", 2)
            self.users.append({"id": "u%d" % i, "name": name, "password": password, "email": email})
        self.sets = [("__all__", "All"), ("__inbox__", "Inbox")]
        self.sets += [("s%d" % i, title) for i, title in enumerate(args.set, 1)]
        self.permissions = [tuple(p.split(":", 1)) for p in args.permission] or [("private", "Private")]
        self.files = args.files
        self.record = args.record or tempfile.mkdtemp(prefix="qualemex-record-")
        for folder in ("items", "uploads", "reports"):
            os.makedirs(os.path.join(self.record, folder), exist_ok=True)
        self.started = time.strftime("%Y-%m-%dT%H:%M:%S")
        self.upload_tokens = {}
        self.lock = threading.Lock()

    def login(self, authorization):
        """(name given, user or None) from an Authorization header."""
        if not authorization.startswith("Basic "):
            return "-", None
        name, _, password = base64.b64decode(authorization[6:]).decode("utf-8").partition(":")
        for user in self.users:
            if name in (user["name"], user["email"]) and password == user["password"]:
                return name, user
        return name, None

    def next_number(self, folder):
        return len(os.listdir(os.path.join(self.record, folder))) + 1


class ApiError(Exception):
    def __init__(self, status, message, reason=None, headers=()):
        super().__init__(message)
        self.status, self.reason, self.headers = status, reason, headers


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    service = None

    def do_GET(self):
        self.answer()

    def do_POST(self):
        self.answer()

    def log_message(self, format, *args):
        pass

    def answer(self):
        url = urlsplit(self.path)
        self.query = parse_qs(url.query)
        self.body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        self.base = "http://%s/" % self.headers.get("Host")
        self.given_name = "-"
        try:
            status, content, headers = self.route(self.command, unquote(url.path))
            reason = None
        except ApiError as error:
            status, reason, headers = error.status, error.reason, error.headers
            content = element("status", None, element("message", str(error)))
        except Exception as error:
            status, reason, headers = 500, None, ()
            content = element("status", None, element("message", "Internal error: %s" % error))
        if isinstance(content, ET.Element):
            content, headers = ET.tostring(content, encoding="utf-8"), list(headers) + [("Content-Type", "application/xml; charset=utf-8")]
        self.send_response(status, reason)
        for name, value in headers:
            self.send_header(name, value)
        self.send_header("Content-Length", str(len(content)))
        self.end_headers()
        self.wfile.write(content)
        with self.service.lock, open(os.path.join(self.service.record, "requests.log"), "a") as log:
            log.write("%s %s %s %d user=%s lang=%s\n" % (time.strftime("%H:%M:%S"), self.command, url.path, status,
                                                         self.given_name, self.headers.get("Accept-Language", "-")))

    def route(self, method, path):
        service = self.service
        if method == "GET" and path.startswith("/files/") and service.files:
            return self.serve(service.files, path[len("/files/"):])
        if method == "GET" and path.startswith("/uploads/"):
            return self.serve(os.path.join(service.record, "uploads"), path[len("/uploads/"):])
        if method == "POST" and path == "/uploads":
            return self.upload()
        if not path.startswith("/v2/"):
            raise ApiError(404, "Not found: %s" % path)
        key = self.query.get("apikey", [""])[0]
        if not key:
            raise ApiError(431, "API key not supplied", "API key not supplied")
        if key != service.api_key:
            raise ApiError(430, "Invalid API key", "Invalid API Key")
        if method == "POST" and path == "/v2/report/error":
            return self.report()
        match = re.fullmatch(r"/v2/users/([^/]+?)(\.xml|/sets\.xml|/permissions\.xml|/attachments/form\.xml|/sets/([^/]+)/items(?:\.xml)?)", path)
        if not match:
            raise ApiError(404, "Not found: %s" % path)
        self.given_name, user = service.login(self.headers.get("Authorization", ""))
        if user is None:
            raise ApiError(401, "User name, e-mail or password not accepted",
                           headers=[("WWW-Authenticate", 'Basic realm="Qualemex"')])
        if match.group(1) not in ("me", user["id"]):
            raise ApiError(403, "Access to another user's data is denied")
        resource = match.group(2)
        if method == "GET" and resource == ".xml":
            return 200, element("user", None, element("id", user["id"]), element("username", user["name"]),
                                element("email", user["email"])), ()
        if method == "GET" and resource == "/sets.xml":
            return 200, element("sets", None, *[element("set", None, element("id", set_id), element("user", user["id"]),
                                                        element("modified", service.started), element("title", title), order=i)
                                                for i, (set_id, title) in enumerate(service.sets)]), ()
        if method == "GET" and resource == "/permissions.xml":
            return 200, element("response", None, element("permissions", None, *[
                element("child", None, element("id", pid), element("title", title), order=i)
                for i, (pid, title) in enumerate(service.permissions)])), ()
        if method == "GET" and resource == "/attachments/form.xml":
            token = secrets.token_hex(8)
            with service.lock:
                service.upload_tokens[token] = user["id"]
            return 200, element("form", None, element("action", self.base + "uploads"),
                                element("fields", None, element("token", token))), ()
        if method == "POST" and match.group(3):
            return self.create_item(user, match.group(3))
        raise ApiError(405, "%s is not allowed on %s" % (method, path))

    def serve(self, folder, name):
        path = os.path.join(folder, name)
        if "/" in name or name.startswith(".") or not os.path.isfile(path):
            raise ApiError(404, "No such file: %s" % name)
        with open(path, "rb") as f:
            return 200, f.read(), [("Content-Type", mimetypes.guess_type(name)[0] or "application/octet-stream")]

    def upload(self):
        fields, files = multipart(self.body, self.headers.get("Content-Type", ""))
        with self.service.lock:
            user_id = self.service.upload_tokens.pop(fields.get("token"), None)
        if user_id is None:
            raise ApiError(403, "The upload token is unknown or used")
        if "File" not in files:
            raise ApiError(400, "The upload has no File part")
        filename, data = files["File"]
        name = "%s-%s" % (fields["token"], os.path.basename(filename.replace("\\", "/")))
        with open(os.path.join(self.service.record, "uploads", name), "wb") as f:
            f.write(data)
        address = self.base + "uploads/" + quote(name)
        return 201, element("status", None, element("url", address), element("message", "File stored")), [("Location", address)]

    def create_item(self, user, set_id):
        service = self.service
        if set_id not in dict(service.sets):
            raise ApiError(404, "No set with id '%s'" % set_id)
        try:
            item = ET.fromstring(self.body)
        except ET.ParseError as error:
            raise ApiError(400, "The item is not well-formed XML: %s" % error)
        permission = item.findtext("permission")
        if item.tag != "item" or item.find("data/title") is None:
            raise ApiError(400, "The item needs an item element with data/title")
        if permission not in dict(service.permissions):
            raise ApiError(400, "Unknown permission '%s'" % permission)
        now = time.strftime("%Y-%m-%dT%H:%M:%S")
        set_ids = ["__all__"] + ([set_id] if set_id != "__all__" else [])
        with service.lock:
            item_id = str(service.next_number("items"))
            item.extend([element("id", item_id), element("user", user["id"]), element("created_at", now),
                         element("updated_at", now),
                         element("sets", None, *[element("child", None, element("id", s), order=i) for i, s in enumerate(set_ids)])])
            ET.ElementTree(item).write(os.path.join(service.record, "items", item_id + ".xml"), encoding="utf-8")
        return 201, element("status", None, element("id", item_id), element("message", "Item created")), ()

    def report(self):
        fields = dict(parse_qsl(self.body.decode("utf-8"), keep_blank_values=True))
        with self.service.lock:
            number = self.service.next_number("reports")
            with open(os.path.join(self.service.record, "reports", "%d.txt" % number), "w", encoding="utf-8") as f:
                for name in ("os", "version", "components_version"):
                    f.write("%s: %s\n" % (name, fields.get(name, "")))
                f.write("message:\n%s\n" % fields.get("message", ""))
        return 201, element("status", None, element("id", str(number)),
                            element("message", "Thank you. Error report %d was received." % number)), ()


def main():
    parser = argparse.ArgumentParser(description=__doc__.split("\n\n")[0])
    parser.add_argument("--port", type=int, default=18080)
    parser.add_argument("--api-key", required=True)
    parser.add_argument("--user", action="append", default=[], help="NAME:PASSWORD:EMAIL (repeatable)")
    parser.add_argument("--set", action="append", default=[], help="TITLE of a set besides All and Inbox (repeatable)")
    parser.add_argument("--permission", action="append", default=[], help="ID:TITLE (repeatable; default private:Private)")
    parser.add_argument("--files", help="folder served under /files/NAME")
    parser.add_argument("--record", help="folder where everything received is written (default: a new temp folder)")
    args = parser.parse_args()
    Handler.service = Service(args)
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    print("Qualemex web service stand-in on http://127.0.0.1:%d/, recording to %s"
          % (server.server_address[1], Handler.service.record), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()

# SQL Server stand-in for running WED on a machine without SQL Server: it answers the part of the TDS
# protocol that the site's SqlClient uses (prelogin, login, SQL batches and sp_executesql calls) on
# localhost, and runs each statement on one in-memory SQLite database filled from the site's script.
# Usage: sqlserver.py SCRIPT.sql [PORT]
import datetime, socket, sqlite3, struct, sys, threading

COLLATION = b"\x09\x04\xd0\x00\x34"
db = sqlite3.connect(":memory:", check_same_thread=False)
lock = threading.Lock()


class Params(dict):
    def __missing__(self, name):
        return dict.__getitem__(self, name.lower())


def bvarchar(text):
    data = text.encode("utf-16-le")
    return bytes([len(data) // 2]) + data


def usvarchar(text):
    data = text.encode("utf-16-le")
    return struct.pack("<H", len(data) // 2) + data


def done(token, status, count):
    return struct.pack("<BHHQ", token, status, 0, count)


def read_message(conn):
    data = b""
    while True:
        header = recv_exact(conn, 8)
        kind = header[0]
        data += recv_exact(conn, struct.unpack(">H", header[2:4])[0] - 8)
        if header[1] & 0x01:
            return kind, data


def recv_exact(conn, size):
    data = b""
    while len(data) < size:
        chunk = conn.recv(size - len(data))
        if not chunk:
            raise ConnectionError("client closed")
        data += chunk
    return data


def send_message(conn, kind, data):
    size = 4088
    for start in range(0, max(len(data), 1), size):
        part = data[start:start + size]
        last = start + size >= len(data)
        conn.sendall(struct.pack(">BBHHBB", kind, 1 if last else 0, len(part) + 8, 0, 1, 0) + part)


def prelogin_reply():
    options = [(0, b"\x10\x00\x07\xd0\x00\x00"), (1, b"\x02"), (2, b"\x00"), (4, b"\x00")]
    offset = len(options) * 5 + 1
    head, body = b"", b""
    for token, value in options:
        head += struct.pack(">BHH", token, offset + len(body), len(value))
        body += value
    return head + b"\xff" + body


def login_reply():
    database = b"\x01" + bvarchar("WED") + bvarchar("master")
    collation = b"\x07\x05" + COLLATION + b"\x00"
    ack = b"\x01" + bytes([0x74, 0, 0, 4]) + bvarchar("WED SQL stand-in") + bytes([16, 0, 0, 0])
    return (b"\xe3" + struct.pack("<H", len(database)) + database
            + b"\xe3" + struct.pack("<H", len(collation)) + collation
            + b"\xad" + struct.pack("<H", len(ack)) + ack + done(0xFD, 0, 0))


def read_rpc(data):
    pos = struct.unpack("<I", data[:4])[0] + 6
    values = []
    while pos < len(data):
        size = data[pos] * 2
        name = data[pos + 1:pos + 1 + size].decode("utf-16-le")
        kind = data[pos + 2 + size]
        pos += 3 + size
        if kind == 0xE7:
            length = struct.unpack("<H", data[pos + 7:pos + 9])[0]
            pos += 9
            value = None if length == 0xFFFF else data[pos:pos + length].decode("utf-16-le")
        elif kind in (0x26, 0x6F):
            length = data[pos + 1]
            pos += 2
            raw = data[pos:pos + length]
            if not length:
                value = None
            elif kind == 0x26:
                value = int.from_bytes(raw, "little", signed=True)
            else:
                days, ticks = struct.unpack("<iI", raw)
                value = str(datetime.datetime(1900, 1, 1) + datetime.timedelta(days=days, milliseconds=ticks * 10 / 3))
        else:
            raise ValueError("parameter type 0x%02x is not supported" % kind)
        pos += length if length != 0xFFFF else 0
        values.append((name, value))
    statement = values[0][1]
    return statement, Params((name[1:].lower(), value) for name, value in values[2:])


def run(statement, params):
    with lock:
        cursor = db.execute(statement, params)
        rows = cursor.fetchall()
        db.commit()
    if cursor.description is None:
        return b"", max(cursor.rowcount, 0)
    meta = struct.pack("<H", len(cursor.description))
    for column in cursor.description:
        meta += struct.pack("<IHBH", 0, 1, 0xE7, 8000) + COLLATION + bvarchar(column[0][:255])
    result = b"\x81" + meta
    for row in rows:
        result += b"\xd1"
        for value in row:
            if value is None:
                result += b"\xff\xff"
            else:
                data = str(value).encode("utf-16-le")
                result += struct.pack("<H", len(data)) + data
    return result, len(rows)


def error(message):
    body = struct.pack("<IBB", 50000, 1, 16) + usvarchar(message) + bvarchar("WED") + bvarchar("") + struct.pack("<I", 1)
    return b"\xaa" + struct.pack("<H", len(body)) + body


def serve(conn):
    with conn:
        while True:
            try:
                kind, data = read_message(conn)
            except OSError:
                return
            if kind == 0x12:
                reply = prelogin_reply()
            elif kind == 0x10:
                reply = login_reply()
            else:
                rpc = kind == 0x03
                try:
                    if rpc:
                        statement, params = read_rpc(data)
                    else:
                        statement, params = data[struct.unpack("<I", data[:4])[0]:].decode("utf-16-le"), {}
                    result, count = run(statement, params)
                    if rpc:
                        reply = result + done(0xFF, 0x10, count) + done(0xFE, 0, 0)
                    else:
                        reply = result + done(0xFD, 0x10, count)
                except (sqlite3.Error, ValueError) as ex:
                    reply = error(str(ex)) + done(0xFE if rpc else 0xFD, 0x02, 0)
            send_message(conn, 0x04, reply)


def main():
    with open(sys.argv[1], encoding="utf-8") as script:
        db.executescript(script.read())
    server = socket.create_server(("127.0.0.1", int(sys.argv[2]) if len(sys.argv) > 2 else 1433))
    while True:
        conn, _ = server.accept()
        threading.Thread(target=serve, args=(conn,), daemon=True).start()


if __name__ == "__main__":
    main()

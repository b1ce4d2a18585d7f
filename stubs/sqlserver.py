# Stand-in for SQL Server on 127.0.0.1:1433: the TDS that SqlClient uses, any sign-in, SQLite.
import datetime, socket, sqlite3, struct, sys, threading

sqlite3.register_converter('datetime', lambda v: datetime.datetime.fromisoformat(v.decode()))
db = sqlite3.connect(':memory:', check_same_thread=False, detect_types=sqlite3.PARSE_DECLTYPES)
db.execute("ATTACH ':memory:' AS dbo")
db.executescript(open(sys.argv[1]).read())
COLLATION = bytes.fromhex('0904d00034')
PRELOGIN = bytes.fromhex('00000b0006' '0100110001' 'ff' '0f0000000000' '02')

def text(s, width='B'):
    return struct.pack('<' + width, len(s)) + s.encode('utf-16le')

def done(status=0, count=0):
    return struct.pack('<BHHQ', 0xFD, status, 0xC1, count)

LOGIN = (b'\xe3\x08\x00\x07\x05' + COLLATION + b'\x00'
         + b'\xad' + struct.pack('<H', 15) + b'\x01\x74\x00\x00\x04' + text('stub') + bytes(4) + done())

def column(v):
    if isinstance(v, datetime.datetime):
        return b'\x3d'
    return b'\x38' if isinstance(v, int) else b'\xe7\x40\x1f' + COLLATION

def value(v):
    if isinstance(v, datetime.datetime):
        d = v - datetime.datetime(1900, 1, 1)
        return struct.pack('<ii', d.days, round(d.seconds * 300 + d.microseconds * 3e-4))
    if isinstance(v, int):
        return struct.pack('<i', v)
    if v is None:
        return b'\xff\xff'
    v = str(v).encode('utf-16le')
    return struct.pack('<H', len(v)) + v

def query(sql, params=()):
    try:
        cur = db.execute(sql, {k[1:]: None if v is None else int(v) for k, v in params})
        rows = cur.fetchall()
    except Exception as e:
        message = text(str(e), 'H') + bytes(6)
        return b'\xaa' + struct.pack('<HIBB', len(message) + 6, 50000, 1, 16) + message + done(2)
    names = [d[0] for d in cur.description]
    out = b'\x81' + struct.pack('<H', len(names))
    out += b''.join(bytes(6) + column(v) + text(n) for n, v in zip(names, rows[0] if rows else names))
    out += b''.join(b'\xd1' + b''.join(map(value, r)) for r in rows)
    return out + done(0x10, len(rows))

def rpc(data):
    params = []
    while data:
        name = data[1:1 + 2 * data[0]].decode('utf-16le')
        data = data[2 + 2 * data[0]:]
        size, = struct.unpack('<H', data[8:10])
        params.append((name, None if size == 0xFFFF else data[10:10 + size].decode('utf-16le')))
        data = data[10 + size % 0xFFFF:]
    return query(params[0][1], params[2:])

def serve(conn):
    stream = conn.makefile('rb')
    while True:
        data, status = b'', 0
        while not status & 1:
            head = stream.read(8)
            if len(head) < 8:
                return
            kind, status, size = struct.unpack('>BBH', head[:4])
            data += stream.read(size - 8)
        body = data[int.from_bytes(data[:4], 'little'):]
        if kind == 1:
            out = query(body.decode('utf-16le'))
        else:
            out = rpc(body[6:]) if kind == 3 else {18: PRELOGIN, 16: LOGIN}[kind]
        conn.sendall(struct.pack('>BBHI', 4, 1, len(out) + 8, 0) + out)

server = socket.create_server(('127.0.0.1', 1433))
while True:
    threading.Thread(target=serve, args=(server.accept()[0],), daemon=True).start()

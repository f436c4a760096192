# Stand-in for SQL Server: a small TDS server on 127.0.0.1:1433 for the pages' System.Data.SqlClient.
# It loads the SQL file named on its command line into an in-memory sqlite3 database and hands every
# statement it receives (SQL batch, or sp_executesql over RPC) to sqlite3. Any SQL login is accepted.
import socketserver, sqlite3, struct, sys, threading

db = sqlite3.connect(':memory:', check_same_thread=False, isolation_level=None)
db.executescript(open(sys.argv[1], encoding='utf-8').read())
lock = threading.Lock()
COLLATION = bytes.fromhex('0904d00034')


def text(s, size=1):
	return len(s).to_bytes(size, 'little') + s.encode('utf-16-le')


def done(token, status, curcmd, count):
	return struct.pack('<BHHQ', token, status, curcmd, count)


def results(sql, params, token):
	"""Runs one statement in sqlite3 and answers with its rows, or with an ERROR token."""
	try:
		with lock:
			cur = db.execute(sql, params)
			rows = cur.fetchall()
	except sqlite3.Error as e:
		msg = struct.pack('<IBB', 50000, 1, 16) + text(str(e), 2) + text('') + text('') + struct.pack('<I', 1)
		return b'\xaa' + struct.pack('<H', len(msg)) + msg + done(token, 2, 0, 0)
	if not cur.description:
		return done(token, 0x10, 0xc5, max(cur.rowcount, 0))
	ints = [all(type(r[i]) is int for r in rows if r[i] is not None) for i in range(len(cur.description))]
	out = b'\x81' + struct.pack('<H', len(ints))
	for (name, *_), is_int in zip(cur.description, ints):
		out += struct.pack('<IH', 0, 1) + (b'\x26\x04' if is_int else b'\xe7\x40\x1f' + COLLATION) + text(name)
	for row in rows:
		out += b'\xd1'
		for value, is_int in zip(row, ints):
			if value is None:
				out += b'\x00' if is_int else b'\xff\xff'
			elif is_int:
				out += b'\x04' + struct.pack('<i', value)
			else:
				data = str(value).encode('utf-16-le')
				out += struct.pack('<H', len(data)) + data
	return out + done(token, 0x10, 0xc1, len(rows))


def rpc(data):
	"""Reads sp_executesql's parameters: @stmt, @params, then the statement's own values."""
	data = data[struct.unpack_from('<I', data)[0] + 4 + 2:]
	values, pos = [], 0
	while pos < len(data):
		n = data[pos]
		name = data[pos + 1:pos + 1 + 2 * n].decode('utf-16-le')
		pos += 2 + 2 * n
		kind = data[pos]
		if kind == 0xe7:
			size = struct.unpack_from('<H', data, pos + 8)[0]
			value = data[pos + 10:pos + 10 + size].decode('utf-16-le')
			pos += 10 + size
		else:
			size = data[pos + 2]
			value = int.from_bytes(data[pos + 3:pos + 3 + size], 'little', signed=True) if size else None
			pos += 3 + size
		values.append((name, value))
	return values[0][1], {name[1:]: value for name, value in values[2:]}


class Connection(socketserver.BaseRequestHandler):
	def send(self, data):
		for at in range(0, len(data), 4000):
			last = at + 4000 >= len(data)
			chunk = data[at:at + 4000]
			self.request.sendall(struct.pack('>BBHHBB', 4, last, len(chunk) + 8, 0, 1, 0) + chunk)

	def receive(self):
		kind, data, last = None, b'', 0
		while not last:
			head = self.read(8)
			kind, status, size = struct.unpack('>BBH', head[:4])
			last = status & 1
			data += self.read(size - 8)
		return kind, data

	def read(self, size):
		data = b''
		while len(data) < size:
			part = self.request.recv(size - len(data))
			if not part:
				raise EOFError
			data += part
		return data

	def handle(self):
		try:
			while True:
				kind, data = self.receive()
				if kind == 0x12:
					self.send(bytes.fromhex('00000b0006 0100110001 ff 0a00000000 00 02'.replace(' ', '')))
				elif kind == 0x10:
					ack = b'\x01' + bytes.fromhex('74000004') + text('stand-in') + bytes(4)
					self.send(b'\xe3\x08\x00\x07\x05' + COLLATION + b'\x00' + b'\xad' + struct.pack('<H', len(ack)) + ack + done(0xfd, 0, 0, 0))
				elif kind == 0x01:
					self.send(results(data[struct.unpack_from('<I', data)[0]:].decode('utf-16-le'), {}, 0xfd))
				elif kind == 0x03:
					self.send(results(*rpc(data), 0xfe))
		except (EOFError, ConnectionError):
			pass


socketserver.ThreadingTCPServer.allow_reuse_address = True
socketserver.ThreadingTCPServer(('127.0.0.1', 1433), Connection).serve_forever()

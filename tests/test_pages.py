"""Tests of both pages over HTTP, with the start command serving them on 127.0.0.1:8080."""
import html, os, re, signal, subprocess, time, unittest, urllib.parse, urllib.request

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
URL = 'http://127.0.0.1:8080/'
server = None


def setUpModule():
	global server
	server = subprocess.Popen([os.path.join(ROOT, 'start')], start_new_session=True)
	for _ in range(180):
		try:
			urllib.request.urlopen(URL + 'WebForm2.aspx', timeout=60)
			return
		except OSError:
			time.sleep(1)
	raise RuntimeError('the start command serves no page')


def tearDownModule():
	os.killpg(server.pid, signal.SIGTERM)
	server.wait()


class Page:
	"""One page in a browser: its last answer, and postbacks from its form."""

	def __init__(self, name):
		self.url = URL + name
		self.open(None)

	def open(self, form):
		data = form and urllib.parse.urlencode(form).encode()
		self.html = html.unescape(urllib.request.urlopen(self.url, data, timeout=60).read().decode())

	def row(self, order):
		return next(r for r in self.html.split('<tr>') if '<td>%d</td>' % order in r)

	def shipvia(self, order):
		return re.findall(r'<td>(?:<span[^>]*>)?([^<]*)(?:</span>)?</td>', self.row(order))[-1]

	def click(self, order, link, **fields):
		form = dict(re.findall(r'<input type="hidden" name="(\w+)" id="\w+" value="([^"]*)"', self.html))
		form['__EVENTTARGET'] = re.search(r"__doPostBack\('([^']+)','[^']*'\)\">%s<" % link, self.row(order)).group(1)
		self.open({**form, **fields})

	def select(self, order):
		"""The edited row's select: its name, its options and the selected value."""
		row = self.row(order)
		name = re.search(r'<select name="([^"]+)"', row).group(1)
		options = re.findall(r'<option (?:selected="selected" )?value="(\d+)">([^<]*)<', row)
		return name, options, re.search(r'selected="selected" value="(\d+)"', row).group(1)


class PagesTest(unittest.TestCase):
	def change_shipper(self, name, order, options):
		"""Edit, Cancel, Edit and Update one order's shipper on a page, as a user does."""
		page = Page(name)
		self.assertEqual(len(re.findall(r'<td>102\d\d</td>', page.html)), 5)
		before = page.shipvia(order)
		page.click(order, 'Edit')
		select, listed, selected = page.select(order)
		self.assertEqual((listed, selected), (options, before))
		page.click(order, 'Cancel')
		self.assertNotIn('<select', page.html)
		self.assertEqual(page.shipvia(order), before)
		other = '1' if before != '1' else '2'
		page.click(order, 'Edit')
		page.click(order, 'Update', **{select: other})
		self.assertEqual(page.shipvia(order), other)
		self.assertEqual(Page('WebForm1.aspx').shipvia(order), other)
		self.assertEqual(Page('WebForm2.aspx').shipvia(order), other)

	def test_webform1_changes_shipper_through_dropdown_column(self):
		self.change_shipper('WebForm1.aspx', 10248, [('1', 'Shipping Company A'), ('2', 'Shipping Company B'), ('3', 'Shipping Company C')])

	def test_webform2_changes_shipper_through_template_column(self):
		self.change_shipper('WebForm2.aspx', 10250, [('1', 'Speedy Express'), ('2', 'United Package'), ('3', 'Federal Shipping')])


if __name__ == '__main__':
	unittest.main()

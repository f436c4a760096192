CREATE TABLE Shippers (ShipperID int PRIMARY KEY, CompanyName nvarchar(40) NOT NULL);
INSERT INTO Shippers VALUES (1, 'Speedy Express'), (2, 'United Package'), (3, 'Federal Shipping');
CREATE TABLE Orders (OrderID int PRIMARY KEY, ShipName nvarchar(40), ShipCountry nvarchar(15), ShipVia int REFERENCES Shippers);
INSERT INTO Orders VALUES
	(10248, 'Vins et alcools Chevalier', 'France', 3),
	(10249, 'Toms Spezialitäten', 'Germany', 1),
	(10250, 'Hanari Carnes', 'Brazil', 2),
	(10251, 'Victuailles en stock', 'France', 1),
	(10252, 'Suprêmes délices', 'Belgium', 2);

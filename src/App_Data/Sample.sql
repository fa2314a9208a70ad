CREATE TABLE Demoes (
    Id INTEGER NOT NULL PRIMARY KEY,
    RequiredText NVARCHAR(50) NOT NULL,
    RequiredInteger INT NOT NULL,
    RequiredDecimal DECIMAL(18, 2) NOT NULL,
    CreatedBy NVARCHAR(50) NOT NULL,
    CreateTime DATETIME NOT NULL
);
INSERT INTO Demoes VALUES (1, 'First', 10, 1.5, 'admin', '2026-01-05 09:00:00');
INSERT INTO Demoes VALUES (2, 'Second', 20, 2.25, 'admin', '2026-01-06 10:30:00');
INSERT INTO Demoes VALUES (3, 'Third', 30, 3.75, 'editor', '2026-01-07 11:45:00');

-- Stand-in for the ERP's database: sample data. Passw is Tools.Security.Encryting of the password ("1234").
INSERT INTO Users VALUES (1, 'admin', 'A001', '03ac674216f3e15c761ee1a5e255f067953623c8b388b4459e13f978d7c846f4');
INSERT INTO Users VALUES (2, 'invitado', NULL, '03ac674216f3e15c761ee1a5e255f067953623c8b388b4459e13f978d7c846f4');
INSERT INTO Grupos VALUES (1, 'Bebidas', 'Bebidas y refrescos', 1), (2, 'Limpieza', 'Productos de limpieza', 1),
    (3, 'Abarrotes', 'Granos y abarrotes', 1), (4, 'Descontinuados', 'Grupo en desuso', 0);
INSERT INTO Umd VALUES (1, 'Unidad', 1), (2, 'Caja 12', 1), (3, 'Fardo 24', 1), (4, 'Docena', 0);
INSERT INTO ClasificacionTipo VALUES (1, 'Marca', 1), (2, 'Tamaño', 1), (3, 'Sabor', 1);
INSERT INTO Clasificaciones VALUES (1, 1, 'Solvo', 101, 1), (2, 1, 'Genérica', 102, 1), (3, 2, '355 ml', 201, 1),
    (4, 2, '1 litro', 202, 1), (5, 3, 'Naranja', 301, 1), (6, 3, 'Limón', 302, 1);
INSERT INTO Articulos VALUES
    (1014, 'BEB-001', 'Refresco de naranja', 'Refresco de naranja 355 ml', 1, 1, 10.00, 15, 20, 10, 14.38, 1, '1014.png', '2026-01-15 00:00:00'),
    (1015, 'BEB-002', 'Refresco de limón', 'Refresco de limón 1 litro', 1, 1, 20.00, 15, 25, 10, 30.67, 1, NULL, '2026-02-20 00:00:00'),
    (1016, 'LIM-001', 'Jabón líquido', 'Jabón líquido para platos', 2, 1, 35.50, 15, 30, 15, 58.32, 1, NULL, '2026-03-05 00:00:00'),
    (1017, 'ABA-001', 'Arroz 1 lb', 'Arroz blanco empacado', 3, 1, 12.00, 0, 20, 10, 15.00, 1, NULL, '2026-03-05 00:00:00'),
    (1018, 'BEB-900', 'Refresco de uva', 'Ya no se vende', 1, 1, 9.00, 15, 20, 10, 12.94, 0, NULL, '2025-11-30 00:00:00');
INSERT INTO ArticulosUmd VALUES (1014, 1, 1, 14.38), (1014, 2, 12, 160.00), (1014, 3, 24, 310.00), (1015, 1, 1, 30.67);
INSERT INTO ArticulosClasificacion VALUES (1014, 1, 1, 1), (1014, 2, 3, 1), (1014, 3, 5, 1), (1015, 3, 6, 1);

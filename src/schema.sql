CREATE TABLE Empresa (
   EmpresaId INTEGER NOT NULL PRIMARY KEY,
   EmpresaComienzoFacturacion TEXT
);
CREATE TABLE EmpresaParametros (
   EmpresaId INTEGER NOT NULL,
   EmpresaParametroCode TEXT NOT NULL,
   EmpresaParametroValor TEXT,
   PRIMARY KEY (EmpresaId, EmpresaParametroCode)
);
CREATE TABLE CFERecibidos (
   EmpresaId INTEGER NOT NULL,
   RUCEmisor TEXT NOT NULL,
   TipoCFE INTEGER NOT NULL,
   Serie TEXT NOT NULL,
   Nro INTEGER NOT NULL,
   FchEmis TEXT,
   PRIMARY KEY (EmpresaId, RUCEmisor, TipoCFE, Serie, Nro)
);

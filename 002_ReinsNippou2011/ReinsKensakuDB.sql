-- ReinsKensakuDB.sdf: the program's internal database.
CREATE TABLE M_DB_VER (
    ID      NVARCHAR(2) NOT NULL PRIMARY KEY,
    VERSION NVARCHAR(10) NOT NULL
);
INSERT INTO M_DB_VER (ID, VERSION) VALUES ('01', '2.4');

-- Pages the browsers loaded, written by write_log_db while mainte_mode is ON.
CREATE TABLE My_Log (
    id       INTEGER PRIMARY KEY AUTOINCREMENT,
    doctext  IMAGE,
    ie_ver   NVARCHAR(100),
    url      NVARCHAR(4000),
    title    NVARCHAR(4000),
    type     NVARCHAR(100),
    tab      NVARCHAR(10),
    ready    NVARCHAR(100),
    staustxt NVARCHAR(4000),
    stime    NVARCHAR(100)
);

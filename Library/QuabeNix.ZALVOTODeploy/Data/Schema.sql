-- The ZALVOTO Deploy database: only the tables and columns that the programs use.
create table Settings
(
    Name text primary key collate nocase,
    Value text
);

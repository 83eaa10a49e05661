-- Provinces (ParentId 0), their cities and their districts.
CREATE TABLE IF NOT EXISTS Area (AreaId INTEGER PRIMARY KEY, ParentId INT NOT NULL, Province NVARCHAR(50) NOT NULL);
-- A district's shipping: one row per warehouse and transfer way; LimitTime in hours.
CREATE TABLE IF NOT EXISTS AreaExpress (AreaId INT NOT NULL, warehouseName NVARCHAR(50) NOT NULL, Transferway NVARCHAR(20) NOT NULL,
    LimitTime INT NOT NULL, IsReplacement BIT NOT NULL, IsPos BIT NOT NULL, remark NVARCHAR(200), transferprice DECIMAL(10,2) NOT NULL);
CREATE TABLE IF NOT EXISTS Users (UserId INTEGER PRIMARY KEY, UserType INT NOT NULL, UserName NVARCHAR(100) NOT NULL UNIQUE,
    UserPwd NVARCHAR(50) NOT NULL, WebSourceUserName NVARCHAR(50), LastLoginIP NVARCHAR(50));
CREATE TABLE IF NOT EXISTS Style (Id INT PRIMARY KEY, Name NVARCHAR(100) NOT NULL);
-- ProductType: Normal or Refer.
CREATE TABLE IF NOT EXISTS Product (ProductId NVARCHAR(50) PRIMARY KEY, StyleId INT NOT NULL, ProductType NVARCHAR(10) NOT NULL,
    Name NVARCHAR(100) NOT NULL, Price DECIMAL(10,2) NOT NULL);

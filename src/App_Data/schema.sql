-- The site's tables on PostgreSQL, named as EF Core names them after myDBEntities' DbSets and the models' properties.
CREATE TABLE "Users" ("Id" serial PRIMARY KEY, "Name" text, "Email" text, "Password" text, "ProfilePic" text);
CREATE TABLE "Songs" ("Id" serial PRIMARY KEY, "SongName" text, "Singer" text, "AlbumMovie" text, "Artist" text, "SongPath" text, "ImagePath" text);
CREATE TABLE "PlayLists" ("Id" serial PRIMARY KEY, "userID" int REFERENCES "Users", "songID" int REFERENCES "Songs");
CREATE TABLE "Admins" ("Id" serial PRIMARY KEY, "Username" text, "Password" text);

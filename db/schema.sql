-- Base de datos del proyecto: departamentos, empleados y los procedimientos que llama src/Clases,
-- escritos como funciones de PostgreSQL con el mismo nombre y argumentos.
CREATE TABLE departamentos (
    departamento integer PRIMARY KEY,
    descripcion  varchar(50) NOT NULL
);

INSERT INTO departamentos VALUES (1, 'Administración'), (2, 'Ventas'), (3, 'Sistemas'), (4, 'Recursos Humanos');

CREATE TABLE empleados (
    clave_emp    integer PRIMARY KEY,
    nombre       varchar(50) NOT NULL,
    appaterno    varchar(50) NOT NULL,
    apmaterno    varchar(50) NOT NULL,
    sueldo       numeric(12, 2) NOT NULL,
    fecnac       date NOT NULL,
    departamento integer NOT NULL REFERENCES departamentos
);

-- 0 trae todos los departamentos; otra clave, solo ese.
CREATE FUNCTION spConsultarDepartamentos(Departamento integer)
RETURNS TABLE ("Departamento" integer, "Descripcion" varchar) LANGUAGE sql AS $$
    SELECT departamento, descripcion FROM departamentos
    WHERE $1 = 0 OR departamento = $1 ORDER BY departamento
$$;

-- 0 trae todos los empleados; otra clave, solo ese.
CREATE FUNCTION spConsultarEmpleados(Clave_Emp integer)
RETURNS TABLE ("Clave_Emp" integer, "Nombre" varchar, "ApPaterno" varchar, "ApMaterno" varchar,
               "Sueldo" numeric, "FecNac" date, "Departamento" integer) LANGUAGE sql AS $$
    SELECT clave_emp, nombre, appaterno, apmaterno, sueldo, fecnac, departamento FROM empleados
    WHERE $1 = 0 OR clave_emp = $1 ORDER BY clave_emp
$$;

CREATE FUNCTION spInsertarEmpleado(Clave_Emp integer, Nombre varchar, ApPaterno varchar, ApMaterno varchar,
                                   Sueldo numeric, FecNac date, Departamento integer, OUT cMensaje varchar(100))
LANGUAGE sql AS $$
    WITH nuevo AS (
        INSERT INTO empleados VALUES ($1, $2, $3, $4, $5, $6, $7)
        ON CONFLICT (clave_emp) DO NOTHING RETURNING clave_emp)
    SELECT CASE WHEN EXISTS (SELECT FROM nuevo) THEN 'Empleado ' || $1 || ' registrado.'
                ELSE 'La clave ' || $1 || ' ya está registrada; no se insertó el empleado.' END
$$;

CREATE FUNCTION spModificarEmpleado(Clave_Emp integer, Nombre varchar, ApPaterno varchar, ApMaterno varchar,
                                    Sueldo numeric, FecNac date, Departamento integer, OUT cMensaje varchar(100))
LANGUAGE sql AS $$
    WITH cambiado AS (
        UPDATE empleados SET nombre = $2, appaterno = $3, apmaterno = $4, sueldo = $5, fecnac = $6, departamento = $7
        WHERE clave_emp = $1 RETURNING clave_emp)
    SELECT CASE WHEN EXISTS (SELECT FROM cambiado) THEN 'Empleado ' || $1 || ' modificado.'
                ELSE 'No existe el empleado ' || $1 || '.' END
$$;

CREATE FUNCTION spEliminarEmpleado(Clave_Emp integer, OUT cMensaje varchar(100))
LANGUAGE sql AS $$
    WITH borrado AS (DELETE FROM empleados WHERE clave_emp = $1 RETURNING clave_emp)
    SELECT CASE WHEN EXISTS (SELECT FROM borrado) THEN 'Empleado ' || $1 || ' eliminado.'
                ELSE 'No existe el empleado ' || $1 || '.' END
$$;
